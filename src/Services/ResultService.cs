/*
 * Carries the outcome of a call as a success flag plus either an error message or, in the generic
 * form, a value. The factory methods set these, though all properties stay publicly settable.
 */
namespace ZenroZa.Services
{
    public class ResultService
    {
        public bool IsSuccess { get; set; }
        public string? ErrorMessage { get; set; }

        public static ResultService Success() => new ResultService { IsSuccess = true };
        public static ResultService Failure(string errorMessage) => new ResultService { IsSuccess = false, ErrorMessage = errorMessage };
    }

    public class ResultService<T>
    {
        public bool IsSuccess { get; set; }
        public string? ErrorMessage { get; set; }
        public T? Value { get; set; }

        /// <summary>
        /// Accepts null, which RestService.PostFileAsync passes when T is ResultService.
        /// </summary>
        public static ResultService<T> Success(T value) => new ResultService<T> { IsSuccess = true, Value = value };
        public static ResultService<T> Failure(string errorMessage) =>
            new ResultService<T> { IsSuccess = false, ErrorMessage = errorMessage };
    }

}
