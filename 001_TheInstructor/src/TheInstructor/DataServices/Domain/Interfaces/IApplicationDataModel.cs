/*
 * Contract for an installation's account, activation, subscription and fetch state.
 * ApplicationDataModel implements it with the same nullable dates.
 */
namespace TheInstructor.DataServices.Domain.Interfaces;

public interface IApplicationDataModel{
    string ApplicationName { get; set; }
    DateTime? UserAccountStartDate { get; set; }
    string UserId { get; set; }
    DateTime? UserActivationDate { get; set; }
    bool IsEmailActivated { get; set; }
    DateTime? SubscriptionStartDate { get; set; }
    DateTime? SubscriptionEndDate { get; set; }
    string? SubscriptionRequestMessage { get; set; }
    bool IsInitialFetchRequired { get; set; }
    DateTime? LastFetchDate { get; set; }
}
