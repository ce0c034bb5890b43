// Stand-in for Quantum Console (QFSW.QC): the command attributes, the command table built from
// the loaded assemblies, argument parsing with custom parsers, suggestions with custom suggestors
// and tags, the string builder pool, and the console itself, which prints each result to its
// output. Task results are printed when they finish, while frames go on.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using QFSW.QC.Suggestors.Tags;
using UnityEngine;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
        /// <summary>
        /// Takes only an alias in this stub. Quantum Console's attribute also takes further
        /// settings, such as the supported platforms and the target type for instance commands.
        /// </summary>
        public CommandAttribute(string aliasOverride = null)
        {
            Alias = aliasOverride;
        }

        public string Alias { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class CommandPrefixAttribute : Attribute
    {
        public CommandPrefixAttribute(string prefix = "")
        {
            Prefix = prefix;
        }

        public string Prefix { get; }
    }

    public interface IQcSuggestorTag
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = true)]
    public abstract class SuggestorTagAttribute : Attribute
    {
        public abstract IQcSuggestorTag[] GetSuggestorTags();
    }

    public interface IQcSuggestion
    {
        string FullSignature { get; }
    }

    public sealed class RawSuggestion : IQcSuggestion
    {
        /// <summary>
        /// A single literal that holds spaces is suggested in quotes, so it parses as one argument.
        /// </summary>
        public RawSuggestion(string value, bool singleLiteral = false)
        {
            FullSignature = singleLiteral && value.Contains(' ') ? $"\"{value}\"" : value;
        }

        public string FullSignature { get; }
    }

    public sealed class SuggestorOptions
    {
    }

    public sealed class SuggestionContext
    {
        public IQcSuggestorTag[] Tags = Array.Empty<IQcSuggestorTag>();

        public bool HasTag<T>() where T : IQcSuggestorTag => Tags.OfType<T>().Any();

        public T GetTag<T>() where T : IQcSuggestorTag => Tags.OfType<T>().First();
    }

    public interface IQcSuggestor
    {
        IEnumerable<IQcSuggestion> GetSuggestions(SuggestionContext context, SuggestorOptions options);
    }

    /// <summary>
    /// Items are asked for on every request; the suggestion made from each item is cached.
    /// </summary>
    public abstract class BasicCachedQcSuggestor<TItem> : IQcSuggestor
    {
        private readonly Dictionary<TItem, IQcSuggestion> _cache = new();

        protected abstract bool CanProvideSuggestions(SuggestionContext context, SuggestorOptions options);
        protected abstract IQcSuggestion ItemToSuggestion(TItem item);
        protected abstract IEnumerable<TItem> GetItems(SuggestionContext context, SuggestorOptions options);

        public IEnumerable<IQcSuggestion> GetSuggestions(SuggestionContext context, SuggestorOptions options)
        {
            if (!CanProvideSuggestions(context, options))
            {
                return Enumerable.Empty<IQcSuggestion>();
            }
            return (GetItems(context, options) ?? Enumerable.Empty<TItem>()).Select(item =>
            {
                if (item == null)
                {
                    return ItemToSuggestion(item);
                }
                if (!_cache.TryGetValue(item, out IQcSuggestion suggestion))
                {
                    suggestion = ItemToSuggestion(item);
                    _cache[item] = suggestion;
                }
                return suggestion;
            }).ToList();
        }
    }

    public interface IQcParser
    {
        Type TargetType { get; }
        object ParseObject(string value);
    }

    /// <summary>
    /// Parses arguments of one type; one instance serves the whole console, so what it caches
    /// stays.
    /// </summary>
    public abstract class BasicCachedQcParser<T> : IQcParser
    {
        public Type TargetType => typeof(T);

        public abstract T Parse(string value);

        public object ParseObject(string value) => Parse(value);
    }

    public sealed class CommandData
    {
        internal CommandData(string name, MethodInfo method)
        {
            CommandName = name;
            MethodData = method;
            Parameters = method.GetParameters();
        }

        public string CommandName { get; }
        public MethodInfo MethodData { get; }
        public ParameterInfo[] Parameters { get; }
        public int MinArgs => Parameters.Count(p => !p.IsOptional);
    }

    public sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }

    public static class QuantumConsoleProcessor
    {
        private static readonly List<CommandData> s_commands = new();
        private static readonly Dictionary<Type, IQcParser> s_parsers = new();
        private static readonly List<IQcSuggestor> s_suggestors = new();

        /// <summary>
        /// Reads every [Command] in the loaded assemblies: each is named by the [CommandPrefix] of
        /// its declaring types, outermost first, then its method name; an alias adds a second name.
        /// </summary>
        public static void GenerateCommandTable()
        {
            s_commands.Clear();
            s_parsers.Clear();
            s_suggestors.Clear();
            Type[] types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(CommandAttribute).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(CommandAttribute).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .ToArray();
            foreach (Type type in types)
            {
                // Only static methods become commands in this stub. Quantum Console also registers
                // instance methods and invokes them on the scene objects that their target type
                // selects.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    foreach (CommandAttribute command in method.GetCustomAttributes<CommandAttribute>())
                    {
                        string prefix = Prefix(type);
                        s_commands.Add(new CommandData(prefix + method.Name, method));
                        if (!string.IsNullOrEmpty(command.Alias))
                        {
                            // Here an alias adds a second, unprefixed command, and the method name
                            // stays registered. In Quantum Console the alias replaces the method
                            // name and still takes the prefix.
                            s_commands.Add(new CommandData(command.Alias, method));
                        }
                    }
                }
                if (type.IsAbstract || type.IsGenericTypeDefinition)
                {
                    continue;
                }
                if (typeof(IQcParser).IsAssignableFrom(type))
                {
                    var parser = (IQcParser)Activator.CreateInstance(type);
                    s_parsers[parser.TargetType] = parser;
                }
                else if (typeof(IQcSuggestor).IsAssignableFrom(type))
                {
                    s_suggestors.Add((IQcSuggestor)Activator.CreateInstance(type));
                }
            }
        }

        private static string Prefix(Type type)
        {
            string outer = type.DeclaringType != null ? Prefix(type.DeclaringType) : "";
            return outer + string.Concat(type.GetCustomAttributes<CommandPrefixAttribute>().Select(p => p.Prefix));
        }

        internal static object InvokeCommand(string commandString, out Type returnType)
        {
            returnType = typeof(void);
            List<string> tokens = Tokenize(commandString);
            if (tokens.Count == 0)
            {
                return null;
            }
            string name = tokens[0];
            var candidates = s_commands.Where(c => c.CommandName == name).ToList();
            if (candidates.Count == 0)
            {
                throw new CommandException($"No command found with the name '{name}'.");
            }
            int argc = tokens.Count - 1;
            CommandData command = candidates.FirstOrDefault(c => c.Parameters.Length == argc)
                ?? candidates.FirstOrDefault(c => c.MinArgs <= argc && argc <= c.Parameters.Length);
            if (command == null)
            {
                throw new CommandException($"No overload of '{name}' takes {argc} argument(s).");
            }
            returnType = command.MethodData.ReturnType;
            var args = new object[command.Parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                ParameterInfo parameter = command.Parameters[i];
                args[i] = i < argc ? Parse(tokens[i + 1], parameter.ParameterType) : parameter.DefaultValue;
            }
            try
            {
                return command.MethodData.Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Splits at spaces; quoted text and text in brackets stay one argument, quotes included.
        /// </summary>
        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char c in line.Trim())
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == '(' || c == '['))
                {
                    depth++;
                }
                else if (!quoted && (c == ')' || c == ']'))
                {
                    depth--;
                }
                if (c == ' ' && !quoted && depth == 0)
                {
                    if (current.Length > 0)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                    }
                    continue;
                }
                current.Append(c);
            }
            if (current.Length > 0)
            {
                tokens.Add(current.ToString());
            }
            return tokens;
        }

        public static object Parse(string value, Type type)
        {
            if (s_parsers.TryGetValue(type, out IQcParser parser))
            {
                return parser.ParseObject(value);
            }
            string unquoted = value.Length >= 2 && value[0] == '"' && value[^1] == '"' ? value[1..^1] : value;
            try
            {
                if (type == typeof(string))
                {
                    return unquoted;
                }
                if (type == typeof(bool))
                {
                    return unquoted switch
                    {
                        "1" => true,
                        "0" => false,
                        _ => bool.Parse(unquoted)
                    };
                }
                if (type.IsEnum)
                {
                    return ParseEnum(unquoted, type);
                }
                if (type == typeof(Vector3))
                {
                    float[] parts = unquoted.Trim('(', ')').Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                    if (parts.Length != 3)
                    {
                        throw new FormatException();
                    }
                    return new Vector3(parts[0], parts[1], parts[2]);
                }
                if (type.IsPrimitive)
                {
                    return Convert.ChangeType(unquoted, type, CultureInfo.InvariantCulture);
                }
                if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == unquoted)
                        ?? throw new FormatException();
                    object found = type == typeof(GameObject) ? go : go.GetComponent(type);
                    return found ?? throw new FormatException();
                }
            }
            catch (Exception ex) when (ex is FormatException or OverflowException or ArgumentException or InvalidCastException)
            {
            }
            throw new CommandException($"Cannot parse '{value}' as {type.Name}.");
        }

        private static object ParseEnum(string value, Type type)
        {
            long result = 0;
            foreach (string part in value.Split('|'))
            {
                string name = part.Trim();
                string match = Enum.GetNames(type).FirstOrDefault(n => n == name)
                    ?? Enum.GetNames(type).FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
                object single = match != null ? Enum.Parse(type, match) : Enum.ToObject(type, long.Parse(name, CultureInfo.InvariantCulture));
                result |= Convert.ToInt64(single);
            }
            return Enum.ToObject(type, result);
        }

        /// <summary>
        /// Suggestions for what is being typed: command names while the first word is typed, then
        /// values for the parameter being typed from the suggestors that accept its tags.
        /// </summary>
        public static IEnumerable<string> GetSuggestions(string line)
        {
            List<string> tokens = Tokenize(line);
            bool newToken = line.EndsWith(' ') || tokens.Count == 0;
            if (tokens.Count == 0 || (tokens.Count == 1 && !newToken))
            {
                string typed = tokens.FirstOrDefault() ?? "";
                return s_commands.Select(c => c.CommandName).Where(n => n.StartsWith(typed, StringComparison.OrdinalIgnoreCase)).Distinct();
            }
            string prompt = newToken ? "" : tokens[^1];
            int index = tokens.Count - (newToken ? 1 : 2);
            var result = new List<string>();
            foreach (CommandData command in s_commands.Where(c => c.CommandName == tokens[0] && c.Parameters.Length > index))
            {
                ParameterInfo parameter = command.Parameters[index];
                var context = new SuggestionContext
                {
                    Tags = parameter.GetCustomAttributes<SuggestorTagAttribute>().SelectMany(a => a.GetSuggestorTags()).ToArray()
                };
                foreach (IQcSuggestor suggestor in s_suggestors)
                {
                    result.AddRange(suggestor.GetSuggestions(context, new SuggestorOptions()).Select(s => s.FullSignature));
                }
            }
            return result.Where(s => s.TrimStart('"').StartsWith(prompt.TrimStart('"'), StringComparison.OrdinalIgnoreCase)).Distinct();
        }
    }

    /// <summary>
    /// The console window: runs a line as a command and prints its result, or its error, to
    /// Output.
    /// </summary>
    public class QuantumConsole : MonoBehaviour
    {
        private readonly List<(Task Task, Type ResultType)> _pending = new();

        public static QuantumConsole Instance { get; private set; }

        public TextWriter Output = Console.Out;

        public bool IsBusy => _pending.Count > 0;

        private void Awake()
        {
            Instance = this;
            QuantumConsoleProcessor.GenerateCommandTable();
        }

        public object InvokeCommand(string command)
        {
            try
            {
                object result = QuantumConsoleProcessor.InvokeCommand(command, out Type returnType);
                Type resultType = returnType.IsGenericType ? returnType.GenericTypeArguments[0] : null;
                if (result is Task task)
                {
                    _pending.Add((task, resultType));
                }
                else if (returnType != typeof(void))
                {
                    Print(result);
                }
                return result;
            }
            catch (Exception ex)
            {
                PrintError(ex);
                return null;
            }
        }

        public void PrintSuggestions(string partialCommand)
        {
            foreach (string suggestion in QuantumConsoleProcessor.GetSuggestions(partialCommand))
            {
                Output.WriteLine(suggestion);
            }
        }

        private void Update()
        {
            foreach (var (task, resultType) in _pending.ToArray())
            {
                if (!task.IsCompleted)
                {
                    continue;
                }
                _pending.Remove((task, resultType));
                if (!task.IsCompletedSuccessfully)
                {
                    PrintError(task.Exception?.InnerException ?? new TaskCanceledException());
                }
                else if (resultType != null)
                {
                    Print(typeof(Task<>).MakeGenericType(resultType).GetProperty("Result").GetValue(task));
                }
            }
        }

        private void Print(object value)
        {
            // Results are printed with ToString only, so a list or array prints its type name.
            // Quantum Console formats collections and other types through its serializers.
            Output.WriteLine(value switch
            {
                null => "null",
                string s => s.TrimEnd('\n'),
                _ => value.ToString()
            });
        }

        private void PrintError(Exception ex) => Output.WriteLine($"Error: {ex.Message}");
    }
}

namespace QFSW.QC.Pooling
{
    public sealed class ConcurrentStringBuilderPool
    {
        private readonly ConcurrentBag<StringBuilder> _pool = new();

        public StringBuilder GetStringBuilder() => _pool.TryTake(out StringBuilder builder) ? builder : new StringBuilder();

        public string ReleaseAndToString(StringBuilder builder)
        {
            string text = builder.ToString();
            builder.Clear();
            _pool.Add(builder);
            return text;
        }
    }
}

namespace QFSW.QC.Suggestors
{
    /// <summary>
    /// Offers the constant values that a parameter's [Suggestions] attribute lists.
    /// </summary>
    public sealed class SuggestionsAttributeSuggestor : BasicCachedQcSuggestor<object>
    {
        protected override bool CanProvideSuggestions(SuggestionContext context, SuggestorOptions options) => context.HasTag<SuggestionsTag>();

        protected override IQcSuggestion ItemToSuggestion(object item) => new RawSuggestion(item.ToString(), true);

        protected override IEnumerable<object> GetItems(SuggestionContext context, SuggestorOptions options) =>
            context.Tags.OfType<SuggestionsTag>().SelectMany(t => t.Values);
    }
}

namespace QFSW.QC.Suggestors.Tags
{
    public sealed class SuggestionsTag : IQcSuggestorTag
    {
        public object[] Values;
    }

    public sealed class SuggestionsAttribute : SuggestorTagAttribute
    {
        private readonly IQcSuggestorTag[] _tags;

        public SuggestionsAttribute(params object[] values)
        {
            _tags = new IQcSuggestorTag[] { new SuggestionsTag { Values = values } };
        }

        public override IQcSuggestorTag[] GetSuggestorTags() => _tags;
    }
}

namespace QFSW.QC.Actions
{
    /// <summary>
    /// A step that a command can hand back for the console to run.
    /// </summary>
    public interface ICommandAction
    {
    }
}
