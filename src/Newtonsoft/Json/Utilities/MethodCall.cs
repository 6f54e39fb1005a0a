/*
 * A delegate that calls a method on a target with params arguments and returns TResult.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
