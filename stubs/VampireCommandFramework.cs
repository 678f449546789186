// Stand-in for VampireCommandFramework: command groups and commands on static methods, their
// registration by assembly, and the entry that the server calls with a typed chat line
// (".nb set GrowthSpeed 3"). It finds the command, hands over its words, refuses admin commands to
// others and calls it. Replies reach the sender through the server's chat.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProjectM;
using ProjectM.Network;
using Unity.Collections;
using Unity.Entities;

namespace VampireCommandFramework;

[AttributeUsage(AttributeTargets.Class)]
public sealed class CommandGroupAttribute : Attribute
{
    public CommandGroupAttribute(string name) => Name = name;

    public string Name { get; }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class CommandAttribute : Attribute
{
    public CommandAttribute(string name, bool adminOnly = false)
    {
        Name = name;
        AdminOnly = adminOnly;
    }

    public string Name { get; }
    public bool AdminOnly { get; }
}

public sealed class VChatEvent
{
    public VChatEvent(User user, Entity senderCharacterEntity)
    {
        User = user;
        SenderCharacterEntity = senderCharacterEntity;
    }

    public User User { get; }
    public Entity SenderCharacterEntity { get; }
}

public sealed class ChatCommandContext
{
    private readonly EntityManager em;

    public ChatCommandContext(EntityManager em, VChatEvent chatEvent, bool isAdmin)
    {
        this.em = em;
        Event = chatEvent;
        IsAdmin = isAdmin;
    }

    public VChatEvent Event { get; }
    public bool IsAdmin { get; }

    public void Reply(string text)
    {
        FixedString512Bytes message = text;
        ServerChatUtils.SendSystemMessageToClient(em, Event.User, ref message);
    }
}

public static class CommandRegistry
{
    private sealed record Command(Assembly Assembly, string Group, string Name, bool AdminOnly, MethodInfo Method);

    private static readonly List<Command> commands = new();

    public static void RegisterAll(Assembly assembly)
    {
        UnregisterAssembly(assembly);
        foreach (var type in assembly.GetTypes())
        {
            var group = type.GetCustomAttribute<CommandGroupAttribute>();
            if (group == null) continue;
            foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (method.GetCustomAttribute<CommandAttribute>() is CommandAttribute command)
                    commands.Add(new Command(assembly, group.Name, command.Name, command.AdminOnly, method));
        }
    }

    public static void UnregisterAssembly(Assembly assembly) => commands.RemoveAll(c => c.Assembly == assembly);

    /// <summary>
    /// The server's chat hook. Returns false for a line that is not a command (no leading dot), which
    /// stays ordinary chat.
    /// </summary>
    public static bool Handle(ChatCommandContext ctx, string input)
    {
        if (string.IsNullOrWhiteSpace(input) || !input.TrimStart().StartsWith('.')) return false;
        // Words are split at every space with no quoting, so an argument can't contain a space.
        // VampireCommandFramework also reads quoted arguments.
        var words = input.Trim()[1..].Split(' ', StringSplitOptions.RemoveEmptyEntries);

        var command = words.Length < 2 ? null : commands.FirstOrDefault(c =>
            c.Group.Equals(words[0], StringComparison.OrdinalIgnoreCase) && c.Name.Equals(words[1], StringComparison.OrdinalIgnoreCase));
        if (command == null)
        {
            ctx.Reply($"Unknown command: {input.Trim()}");
            return true;
        }
        if (command.AdminOnly && !ctx.IsAdmin)
        {
            ctx.Reply("Only admins can use this command.");
            return true;
        }

        var parameters = command.Method.GetParameters().Skip(1).ToArray();
        var given = words.Skip(2).ToArray();
        if (given.Length > parameters.Length || given.Length < parameters.Count(p => !p.HasDefaultValue))
        {
            ctx.Reply($"Usage: .{command.Group} {command.Name}" + string.Concat(parameters.Select(p => $" <{p.Name}>")));
            return true;
        }

        var args = new object[parameters.Length + 1];
        args[0] = ctx;
        for (int i = 0; i < parameters.Length; i++)
            args[i + 1] = i < given.Length ? given[i] : parameters[i].DefaultValue;
        try
        {
            command.Method.Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine($"[Error  :       VCF] .{command.Group} {command.Name}: {e.InnerException}");
            ctx.Reply("The command failed.");
        }
        return true;
    }
}
