/*
 * Notification published after crews are removed, carrying who deleted them, the local time, one
 * removed crew and the command.
 */
using Lanvolio.Users.Models.Entities;
using MediatR;
using System;

namespace Lanvolio.Users.Application.Requests.Crews
{
    public record CrewDeletedEvent : INotification
    {
        public Utility.UserIdentity DeletedBy { get; set; }
        public DateTime DateDeleted { get; set; }
        public Crew Crew { get; set; }
        public DeleteCrewCommand Command { get; set; }
    }
}
