using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// The game keeps much of its state in statics, as a Unity game may: each test runs in a fresh copy
/// of the game and the stand-ins, loaded in a context of its own, as if it were a new process.
/// </summary>
public static class Fresh
{
    class Copy : AssemblyLoadContext
    {
        public Copy() : base("fresh copy")
        {
        }

        readonly AssemblyDependencyResolver resolver = new AssemblyDependencyResolver(typeof(Fresh).Assembly.Location);

        protected override Assembly Load(AssemblyName name)
        {
            string path = name.Name.StartsWith("xunit") ? null : resolver.ResolveAssemblyToPath(name);
            return path == null ? null : LoadFromAssemblyPath(path);
        }
    }

    /// <summary>
    /// Outside a copy: runs the calling test method again inside a new copy and returns true, so the
    /// caller returns. Inside the copy: returns false and the test goes on.
    /// </summary>
    public static bool Enter(object test, [CallerMemberName] string method = null)
    {
        if (AssemblyLoadContext.GetLoadContext(typeof(Fresh).Assembly).Name == "fresh copy")
        {
            return false;
        }
        Run(test, method);
        return true;
    }

    /// <summary>
    /// Runs a method of the test's class in a new copy, as a new run of the game would.
    /// </summary>
    public static void Run(object test, string method, params object[] args)
    {
        Type type = new Copy().LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).GetType(test.GetType().FullName);
        try
        {
            type.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Activator.CreateInstance(type), args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    /// <summary>
    /// What the game and the stand-ins logged since Start.
    /// </summary>
    public static StringWriter Log;

    /// <summary>
    /// Starts the game as the example does, on an empty save folder unless one is given.
    /// </summary>
    public static string Start(string saveDir = null)
    {
        saveDir = saveDir ?? NewFolder();
        UnityEngine.Host.Log = Log = new StringWriter();
        Program.Start(saveDir);
        return saveDir;
    }

    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Runs the example's command lines and returns what they print.
    /// </summary>
    public static string Play(string lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines.Split('\n'))
        {
            Program.Command(line, output);
        }
        return output.ToString();
    }
}
