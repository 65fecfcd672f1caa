using System.Reflection;

namespace Lantedor.Tests;

/// <summary>
/// A service or entity the test hands to a view model: records each call and answers with the
/// value given for that member (by name, "get_X" for a property), else a default (completed task).
/// </summary>
public class Recorder : DispatchProxy
{
    public Dictionary<string, Func<object[], object>> Answers { get; } = [];

    public List<(string Name, object[] Args)> Calls { get; } = [];

    public static (T Proxy, Recorder Recorder) Create<T>()
    {
        var proxy = Create<T, Recorder>();
        return (proxy, (Recorder)(object)proxy);
    }

    public IEnumerable<object[]> CallsTo(string name) => Calls.Where(call => call.Name == name).Select(call => call.Args);

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        Calls.Add((targetMethod.Name, args));
        if (Answers.TryGetValue(targetMethod.Name, out var answer)) return answer(args);
        var type = targetMethod.ReturnType;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var result = type.GenericTypeArguments[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                .Invoke(null, [result.IsValueType ? Activator.CreateInstance(result) : null]);
        }

        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
