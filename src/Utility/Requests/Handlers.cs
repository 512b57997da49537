/*
 * Base classes of the handlers. A handler built without arguments takes the context, the signed-in
 * user and the publisher from the services of the request being handled (set by the host in
 * Services); one built with a context and a user provider uses those. The event handlers also
 * find here the unit of work, the error answers, and the ratings and rankings of events and centres.
 */
using System.Linq.Expressions;
using AutoMapper.QueryableExtensions;
using FluentValidation;
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Users.Application.Contracts.Repository.Util;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Services;
using AutoMapper;
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Services;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Utility.Requests;

public abstract class HandlerBase
{
    /// <summary>The services of the request in flight.</summary>
    public static readonly AsyncLocal<IServiceProvider> Services = new();

    private readonly ILanvolioContext context;
    private readonly ICurrentUserProvider currentUser;
    private readonly IUnitOfWork unitOfWork;

    protected HandlerBase() { }

    protected HandlerBase(IUnitOfWork unitOfWork) => this.unitOfWork = unitOfWork;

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
    protected IUnitOfWork UnitOfWork => unitOfWork ?? Resolve<IUnitOfWork>();
    protected const ErrorType UNKNOWN = ErrorType.UNKNOWN;

    /// <summary>
    /// Whether the caller may add or read: any caller may, since the handlers keep to the caller's
    /// own rows and a new user's wallet is added before anyone is signed in.
    /// </summary>
    protected static bool IfAddCommand() => true;
    protected static bool IfGetQuery() => true;

    protected static IResult Success() => Result.Success();
    protected static Result<T> Success<T>(T data, string message = null) => Result.Success(data, message);
    protected static IResult Failure(string message = null) => Result.Failed(message);
    protected static Result<T> Failure<T>(string message) => Result.Failed<T>(message);
    protected static Result Error(string code, ErrorType type, string message) => Result.Failed(message ?? code);
    protected static Result<T> Error<T>(string code, ErrorType type, string message) => Result.Failed<T>(message ?? code);
    protected static Result<T> Error<T>(IEnumerable<string> errors, ErrorType type, string message) =>
        new() { StatusCode = 400, Message = message, Errors = errors.ToList() };
    protected static IResult ToServiceResult(CommitResult result) =>
        result.IsSuccessful ? Result.Success() : Result.Failed(result.Status ?? StaticTranslation.AnUnknownErrorOccured);
    protected Task AddMessage(INotification notification) => PublishNotification(notification);
    protected Task PublishNotification(INotification notification, CancellationToken cancellationToken = default) => Messenger.Publish(notification, cancellationToken);

    /// <summary>One page of the query, or all of it when the page size is below 0.</summary>
    protected Task<List<TDto>> GetAll<TEntity, TDto>(PageOptions page, Expression<Func<TEntity, bool>> search) where TEntity : class
    {
        var query = Context.Set<TEntity>().Where(search).ProjectTo<TDto>(mapper.ConfigurationProvider);
        return (page.PageSize < 0 ? query : query.Skip(page.Page * page.PageSize).Take(page.PageSize)).ToListAsync();
    }

    protected static Task<PaginatedList<T>> GetAll<T>(PageOptions page, IQueryable<T> search) =>
        search.ToPaginatedListAsync(page.Page, page.PageSize);

    /// <summary>Sets the event's or centre's average of the metric, counting the new value.</summary>
    protected async Task<(bool, string)> UpdateMetricValue(MetricType type, Guid id, MetricName name, double value,
        CancellationToken cancellationToken = default)
    {
        if (value is < 1 or > 5) return (false, "A rating is from 1 to 5");
        var values = type == MetricType.Event
            ? Context.EventRatings.Where(x => x.EventId == id && x.MetricName == name.ToString()).Select(x => x.MetricValue)
            : Context.EventCenterRatings.Where(x => x.EventCentreId == id && x.MetricName == name.ToString()).Select(x => x.MetricValue);
        var average = (await values.SumAsync(cancellationToken) + value) / (await values.CountAsync(cancellationToken) + 1);
        if (type == MetricType.Event) (await Context.Events.FindAsync([id], cancellationToken)).Rating = average;
        else (await Context.EventCentres.FindAsync([id], cancellationToken)).Rating = average;
        return (true, null);
    }

    /// <summary>Counts the event's likes and answers how many events have more.</summary>
    protected async Task<(bool, int)> RankEventTable(IUnitOfWork unitOfWork, Event @event, string metric = "",
        CancellationToken cancellationToken = default)
    {
        @event.NumberOfLikes = await Context.EventReactions.CountAsync(x => x.EventId == @event.Id && x.ReactionType == ReactionType.Like, cancellationToken);
        var result = await unitOfWork.CommitAsync(cancellationToken);
        return (result.IsSuccessful, await Context.Events.CountAsync(x => x.NumberOfLikes > @event.NumberOfLikes, cancellationToken));
    }

    /// <summary>Answers how many event centres are rated higher.</summary>
    protected async Task<(bool, int)> RankTable(IUnitOfWork unitOfWork, EventCentre eventCentre) =>
        (true, await Context.EventCentres.CountAsync(x => x.Rating > eventCentre.Rating));

    protected static T Resolve<T>() where T : notnull => Services.Value!.GetRequiredService<T>();
}

public abstract class CommandHandler<TCommand> : HandlerBase, ICommandHandler<TCommand> where TCommand : IRequest<IResult>
{
    protected CommandHandler() { }
    protected CommandHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }
    protected CommandHandler(ILanvolioContext context, IServiceProvider provider) : base(context, provider) { }
    protected CommandHandler(IUnitOfWork unitOfWork) : base(unitOfWork) { }
    protected CommandHandler(IUnitOfWork unitOfWork, IValidator<TCommand> validator) : base(unitOfWork) { }

    public abstract Task<IResult> Handle(TCommand request, CancellationToken cancellationToken);
}

public abstract class CommandHandler<TCommand, T> : HandlerBase, ICommandHandler<TCommand, T> where TCommand : IRequest<IResult<T>>
{
    protected CommandHandler() { }
    protected CommandHandler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser) { }
    protected CommandHandler(ILanvolioContext context, IServiceProvider provider) : base(context, provider) { }
    protected CommandHandler(IUnitOfWork unitOfWork, IValidator<TCommand> validator) : base(unitOfWork) { }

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

/// <summary>A page to read (numbered from 0 by GetAll of a set, from 1 for a paginated list) and a search text.</summary>
public record PageOptions(int Page, int PageSize, string Search = null);
