/*
 * Signs a user in by passing the name, password and remember-me flag to userService.Signin and
 * returning its AuthResponse as a success. LoginEvent is a notification record pairing a login
 * command with latitude, longitude and IP address; Handle itself does not publish it.
 */
using FluentValidation;
using Lanvolio.Utility;
using Lanvolio.Utility.Requests;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;

namespace Lanvolio.Users.Application.Requests.Users
{
    public partial class LoginCommand : ICommand<AuthResponse>
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        public partial class Handler : ICommandHandler<LoginCommand, AuthResponse>
        {
            public async Task<Utility.DTO.Results.IResult<AuthResponse>> Handle(LoginCommand request, CancellationToken cancellationToken)
            {
                var user = await userService.Signin(
                    request.UserName,
                    request.Password,
                    request.RememberMe,
                    cancellationToken);
                return Success(user);
            }
        }
        /// <summary>
        /// Its properties are init-only, so a LoginEvent cannot change once created.
        /// </summary>
        public record LoginEvent : INotification
        {
            public LoginCommand Command { get; init; }
            public double Lat { get; init; }
            public double Lng { get; init; }
            public string IPAddress { get; init; }
        }
    }
}
