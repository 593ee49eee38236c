/*
 * Stores a client's name, phone, address and pass status. PassDate is not nullable, so it holds
 * DateTime.MinValue until it is set.
 */
using System;
using SQLite;
using TheInstructor.DataServices.Domain.Interfaces;

namespace TheInstructor.DataServices.Domain;
public class ClientDataModel : CommonDataModel, IClientDataModel
{
    public string FirstName { get; set; }
    public string PhoneNumber { get; set; }
    public string Address { get; set; }
    public bool Passed { get; set; }
    public DateTime PassDate { get; set; }
}
