/*
 * Notification published after a crew is stored, carrying the creator, the local creation time,
 * the saved crew and the command.
 */
using Lanvolio.Users.Models.Entities;
using MediatR;
using System;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public class CrewCreatedEvent : INotification
    {
        public Utility.UserIdentity CreatedBy { get; set; }
        public DateTime DateCreated { get; set; }
        public Crew Crew { get; set; }
        public CreateCrewCommand Command { get; set; }
    }
}
