/*
 * Base row type that gives every derived table an autoincrementing integer primary key named Id.
 */
using SQLite;
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;
public class CommonDataModel : ICommonDataModel
{
    [PrimaryKey, AutoIncrement]
    public virtual int Id { get; set; }

}
