/*
 * Adds a numeric string to an existing price string and treats a null or empty price as 0, so
 * "12.5" plus null gives 12.5. A bad amount makes double.Parse throw.
 */
namespace Services.HelperClasses.CreateLessonHelpers
{
    public class PriceCalculator : IPriceCalculator
    {
        public double NewValue(string amount, string existingPrice)
        {
            if (string.IsNullOrEmpty(existingPrice))
            {
                existingPrice = "0";
            }

            var amountToAdd = double.Parse(amount);
            return double.Parse(existingPrice) + amountToAdd;
        }
    }
}
