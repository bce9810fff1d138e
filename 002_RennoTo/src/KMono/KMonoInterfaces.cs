/*
 * Declares the contracts for a notice-based messaging layer. Notices carry a name, body and type,
 * notifiers send them through three overloads, observers and commands receive them, and IVC
 * objects list notice names and have a handler for them. OberverStatus gives observers a Normal,
 * DEL or ADD state.
 */
using System.Collections.Generic;
using KMono.Intefaces;

namespace KMono
{
    public interface ICmd
    {
        void Execute(INotice notice);
    }

    public interface INotice
    {
        string Name { get; }
        object Body { get; }
        string Type { get; }
        string ToString();
    }

    public interface INotifier
    {
        void SendNotice(string noticeName);
        void SendNotice(string noticeName, object body);
        void SendNotice(string noticeName, object body, string type);
    }

    public interface IOberver
    {
        void Observe(INotice notice);
        OberverStatus stats { get; set; }
        bool EqualObserver(object obj);
    }

    public interface IVC : IBase
    {
        IList<string> NoticeList();
        void HandleNotice(INotice notice);
    }

    public enum OberverStatus
    {
        Normal,
        DEL,
        ADD,
    }
}

namespace KMono.Intefaces
{
    public interface IBase
    {
        string Name { get; }
        void OnRegister();
        void OnRemove();
    }
}
