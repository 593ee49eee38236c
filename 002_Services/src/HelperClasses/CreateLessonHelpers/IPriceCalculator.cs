/*
 * Declares one operation that computes a double from two strings, an amount and an existing price.
 */
namespace Services.HelperClasses.CreateLessonHelpers
{
    public interface IPriceCalculator
    {
        double NewValue(string amount, string existingPrice);
    }
}
