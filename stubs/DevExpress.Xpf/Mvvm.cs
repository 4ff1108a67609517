// Stand-in for DevExpress.Mvvm's Messenger (message passing between view models); written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm;

public class Messenger
{
    private readonly List<(object Recipient, Type MessageType, Delegate Action)> registrations = new();

    public static Messenger Default { get; set; } = new Messenger();

    public void Register<TMessage>(object recipient, Action<TMessage> action)
    {
        lock (registrations) registrations.Add((recipient, typeof(TMessage), action));
    }

    public void Send<TMessage>(TMessage message)
    {
        List<Delegate> actions;
        // A recipient registered for a base type also gets derived messages here. DevExpress does
        // that only when a registration asks for inherited messages.
        lock (registrations) actions = registrations.Where(r => r.MessageType.IsAssignableFrom(typeof(TMessage))).Select(r => r.Action).ToList();
        foreach (var action in actions) ((Action<TMessage>)action)(message);
    }
}
