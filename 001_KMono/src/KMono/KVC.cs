/*
 * Test classes for the notice framework. Cmd1 logs any notice it runs, Data1 is an empty proxy
 * named "d1", and VC1 is a view controller named "vc1" that listens for "vc1" and "vc2" and logs
 * them. KVC is a menu controller that pops itself when a "vc2" notice arrives, and logs on push
 * and pop.
 */
using RennoTo.Util;
using KMono;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cmd1 : KSimpleCmd
{
    public override void Execute(INotice notice)
    {
        KDebug.Log(notice.ToString());
    }
}

public class Data1 : KProxy
{
    public Data1() : base("d1")
    {

    }
}

public class VC1 : KViewController
{
    public VC1() : base("vc1")
    {

    }

    public override void OnRegister()
    {
        KDebug.Log("VC1 OnRegister");
    }

    public override void OnRemove()
    {
        KDebug.Log("VC OnRemove");
    }

    public override IList<string> NoticeList()
    {
        var list = new List<string>();

        list.Add("vc1");
        list.Add("vc2");

        return list;
    }

    public override void HandleNotice(INotice notice)
    {
        base.HandleNotice(notice);
        KDebug.Log("VC1 Handle Notice:" +  notice.Name);
    }
}


namespace KMono
{
    public class KVC : GBaseController
    {
        private Data1 d1;

        protected override void InitNoticeList()
        {
            // Only "vc2" is registered by this class; the base InitNoticeList is not called.
            AddInterest("vc2", Ac2);
        }

        protected override void MonoHandleNotice(INotice notice)
        {
            KDebug.Log("VC2 MonoHandleNotice:" + notice.ToString());
        }

        private void Ac2(string name, object body, string type)
        {
            KDebug.Log("VC2 AC2:{0}", name);
            PopMenu();
        }

        protected override void OnPush(object d)    
        {
            KDebug.Log(" push data:" + data);
        }

        protected override void OnPop(object d)
        {
            KDebug.Log("Pop data:" + data);
            // The base receives null here, not d.
            base.OnPop(null);
        }
    }
}
