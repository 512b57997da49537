/*
 * Carries a user Id and an array of role Ids as the input of a role-assignment command.
 */
using Lanvolio.Users.Constants;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using Lanvolio.Utility.Constants;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services.Abstractions.Caching;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Requests.Users;

public class SetUserRoleCommand : ICommand
{
    public Guid UserId { get; set; }
    public Guid[] RoleIds { get; set; }
}
