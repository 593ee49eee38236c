/*
 * Records an access log row keyed by Id, with the username indexed for lookups.
 */
using SQLite;
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;
public class AccessLogDataModel : CommonDataModel, IAccessLogDataModel
{
    [Indexed]
    public virtual string Username { get; set; }
}
