/*
 * Base classes of the handlers. A handler built without arguments takes the context, the signed-in
 * user and the publisher from the services of the request being handled (set by the host in
 * Services); one built with a context and a user provider uses those.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Services;
using AutoMapper;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using MediatR;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Utility.Requests;

public abstract class HandlerBase
{
    /// <summary>The services of the request in flight.</summary>
    public static readonly AsyncLocal<IServiceProvider> Services = new();

    private readonly ILanvolioContext context;
    private readonly ICurrentUserProvider currentUser;

    protected HandlerBase() { }

    protected HandlerBase(ILanvolioContext context, ICurrentUserProvider currentUser)
    {
        this.context = context;
        this.currentUser = currentUser;
    }

    protected HandlerBase(ILanvolioContext context, IServiceProvider provider)
        : this(context, provider.GetRequiredService<ICurrentUserProvider>()) { }

    protected ILanvolioContext _context => context ?? Resolve<ILanvolioContext>();
    protected ILanvolioContext Context => _context;
    protected ICurrentUserProvider CurrentUser => currentUser ?? Resolve<ICurrentUserProvider>();
    protected ICurrentUserProvider User => CurrentUser;
    protected UserIdentity UserIdentity => CurrentUser.GetIdentity();
    protected UserIdentity Claims => UserIdentity;
    protected IPublisher Messenger => Resolve<IPublisher>();

    protected IApplicationDbContext db => Resolve<IApplicationDbContext>();
    protected IUserService userService => Resolve<IUserService>();
    protected IMapper mapper => Resolve<IMapper>();
    protected User user => db.Users.Find(CurrentUser.GetUserId());

    protected static IResult Success() => Result.Success();
    protected static Result<T> Success<T>(T data, string message = null) => Result.Success(data, message);
    protected static IResult Failure(string message = null) => Result.Failed(message);
    protected static Result<T> Failure<T>(string message) => Result.Failed<T>(message);
    protected Task PublishNotification(INotification notification, CancellationToken cancellationToken = default) => Messenger.Publish(notification, cancellationToken);

    protected static T Resolve<T>() where T : notnull => Services.Value!.GetRequiredService<T>();
}

public abstract class CommandHandler<TCommand> : HandlerBase, ICommandHandler<TCommand> where TCommand : IRequest<IResult>
{
    protected CommandHandler() { }
    protected CommandHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }
    protected CommandHandler(ILanvolioContext context, IServiceProvider provider) : base(context, provider) { }

    public abstract Task<IResult> Handle(TCommand request, CancellationToken cancellationToken);
}

public abstract class CommandHandler<TCommand, T> : HandlerBase, ICommandHandler<TCommand, T> where TCommand : IRequest<IResult<T>>
{
    protected CommandHandler() { }
    protected CommandHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }

    public abstract Task<IResult<T>> Handle(TCommand request, CancellationToken cancellationToken);
}

public abstract class QueryHandler<TQuery, T> : HandlerBase, IQueryHandler<TQuery, T> where TQuery : IRequest<IResult<T>>
{
    protected QueryHandler() { }
    protected QueryHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }

    public abstract Task<IResult<T>> Handle(TQuery request, CancellationToken cancellationToken);
}

public abstract class PaginatedQueryHandler<TQuery, T> : HandlerBase, IRequestHandler<TQuery, PagedResult<T>> where TQuery : PaginatedQuery<T>
{
    protected PaginatedQueryHandler() { }
    protected PaginatedQueryHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }

    public abstract Task<PagedResult<T>> Handle(TQuery request, CancellationToken cancellationToken);
}
