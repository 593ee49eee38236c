/*
 * Stores this installation's account, activation, subscription and fetch state in a table keyed by
 * the inherited Id. The nullable dates let a row exist before any of those times are known. Both
 * booleans start as false in a new instance.
 */
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;

/// <summary>
/// This holds applications status for the current Installation of the App
/// </summary>
public class ApplicationDataModel : CommonDataModel, IApplicationDataModel
{
    public string ApplicationName { get; set; }
    public DateTime? UserAccountStartDate { get; set; }
    public string UserId { get; set; }
    public DateTime? UserActivationDate { get; set; }
    public bool IsEmailActivated { get; set; }
    public DateTime? SubscriptionStartDate { get; set; }
    public DateTime? SubscriptionEndDate { get; set; }
    public string? SubscriptionRequestMessage { get; set; }
    public bool IsInitialFetchRequired { get; set; }
    public DateTime? LastFetchDate { get; set; }
}
