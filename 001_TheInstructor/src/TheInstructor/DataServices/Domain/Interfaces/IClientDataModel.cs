/*
 * Contract for a client's name, phone and pass status. The address is not part of it.
 */
using System;

namespace TheInstructor.DataServices.Domain.Interfaces;

public interface IClientDataModel
{
    string? FirstName { get; set; }
    string? PhoneNumber { get; set; }
    bool Passed { get; set; }
    DateTime PassDate { get; set; }
}
