using System.Collections.Generic;
using UnityEngine;

namespace KMono.Feature
{
    /// <summary>
    /// Placed in the scene, it does the work of PUSH_MENU, REPLACE_MENU, POP_MENU and the back key:
    /// a stack of menu controllers, instantiated under it from the prefab named by the menu id.
    /// </summary>
    public class KMenuController<CFG,GD,NET> : KBaseViewController<CFG,GD,NET> where CFG:KConfigProxy where GD:KDataProxy where NET:KNetProxy
    {
        // Bottom first; a higher layer stays above a lower one.
        private List<KMonoController> menus = new List<KMonoController>();
        private Dictionary<KMonoController, int> layers = new Dictionary<KMonoController, int>();

        protected override void InitNoticeList()
        {
            base.InitNoticeList();
            AddInterest(KConstants.Notice.PUSH_MENU, OnPushMenu);
            AddInterest(KConstants.Notice.REPLACE_MENU, OnReplaceMenu);
            AddInterest(KConstants.Notice.POP_MENU, OnPopMenu);
            AddInterest(KConstants.Notice.KEY_BACK, OnKeyBack);
        }

        private void OnPushMenu(string name, object body, string type)
        {
            PushMono(body as MenuAction);
        }

        private void OnReplaceMenu(string name, object body, string type)
        {
            if (menus.Count > 0)
            {
                PopMono(menus[menus.Count - 1], null);
            }
            PushMono(body as MenuAction);
        }

        private void OnPopMenu(string name, object body, string type)
        {
            MenuAction ma = body as MenuAction;
            // Without an id the top menu goes, otherwise the top-most one with that id.
            for (int i = menus.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(ma.id) || menus[i].menuId == ma.id)
                {
                    PopMono(menus[i], ma.data);
                    return;
                }
            }
        }

        private void OnKeyBack(string name, object body, string type)
        {
            if (menus.Count > 0)
            {
                KMonoController top = menus[menus.Count - 1];
                if (!top.OnBackPress())
                {
                    PopMono(top, null);
                }
            }
        }

        /// <summary>
        /// The menu registers itself on its Start, and its OnPush then gets the action's data.
        /// </summary>
        protected void PushMono(MenuAction ma)
        {
            KPool pool = KPool.GetPrefabInstance();
            pool.Init();
            GameObject go = Instantiate(pool.Load<GameObject>(ma.id));
            go.transform.SetParent(transform, false);

            KMonoController mc = go.GetComponent<KMonoController>();
            mc.menuId = ma.id;
            mc.data = ma.data;
            mc.useMask = ma.useMask;
            mc.PushV<object>(K_PUSH, ma.data);

            int idx = menus.Count;
            while (idx > 0 && layers[menus[idx - 1]] > ma.layer)
            {
                idx--;
            }
            menus.Insert(idx, mc);
            layers[mc] = ma.layer;
            // Menus leaving at the end of the frame are still children, so every menu is placed
            // again, bottom first.
            for (int i = 0; i < menus.Count; i++)
            {
                UpdateMonoInIndex(menus[i], i);
            }
            go.SetActive(true);

            SendNotice(KConstants.Notice.MENU_PUSHED, ma.id);
        }

        /// <summary>
        /// Removing it from the facade runs its OnPop with the data, which by default removes it
        /// from the scene; a menu that has not started is not registered, and leaves at once.
        /// </summary>
        protected void PopMono(KMonoController mc, object d)
        {
            menus.Remove(mc);
            layers.Remove(mc);
            mc.PushV<object>(K_POP, d);
            if (!facade.RemoveVC(mc.Name))
            {
                mc.RemoveFromScene();
            }

            SendNotice(KConstants.Notice.MENU_POPED, mc.menuId);
        }

        protected virtual void UpdateMonoInIndex(KMonoController mc, int idx)
        {
            mc.transform.SetSiblingIndex(idx);
        }
    }
}
