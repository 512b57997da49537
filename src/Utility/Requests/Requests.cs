/*
 * The request shapes: commands and queries answer an IResult, paginated queries a PagedResult.
 * Command and Command<T> carry a trace id that error results can echo.
 */
using Lanvolio.Utility.DTO.Results;
using MediatR;

namespace Lanvolio.Utility.Requests;

public interface ICommand : IRequest<IResult>;

public interface ICommand<out T> : IRequest<IResult<T>>;

public interface IQuery<out T> : IRequest<IResult<T>>;

public interface IPaginatedQuery<out T> : IQuery<T>;

public interface ICommandHandler<in TCommand> : IRequestHandler<TCommand, IResult> where TCommand : IRequest<IResult>;

public interface ICommandHandler<in TCommand, T> : IRequestHandler<TCommand, IResult<T>> where TCommand : IRequest<IResult<T>>;

public interface IQueryHandler<in TQuery, T> : IRequestHandler<TQuery, IResult<T>> where TQuery : IRequest<IResult<T>>;

public interface IPaginatedQueryHandler<in TQuery, T> : IQueryHandler<TQuery, T> where TQuery : IRequest<IResult<T>>;

public abstract class Command : ICommand
{
    public string TraceId { get; set; }
}

public abstract class Command<T> : ICommand<T>
{
    public string TraceId { get; set; }
}

public abstract class PaginatedQuery<T> : IRequest<PagedResult<T>>
{
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 20;
}

/// <summary>The result factory under the name that some handlers alias.</summary>
public class Results : Result;
