/*
 * Holds the notice names that senders and observers share. Key is empty.
 */
namespace KMono.Feature
{
    public class KConstants
    {
        /// <summary>
        /// KNoticeCenter matches observers by exact string, so senders and listeners should both
        /// use these constants.
        /// </summary>
        public class Notice{
            public const string REMOTE_CALL_FAILED = "kmoo.notice.remote_call_failed";
            public const string REMOTE_DATA_WILL_RECV = "kmoo.notice.remote_data_will_recv";
            public const string REMOTE_DATA_DID_RECV = "kmoo.notice.remote_data_did_recv";
            public const string SYSTEM_EXCEPTION = "kmoo.notice.system_exception";
            /// <summary>
            /// KBaseViewController sends the push, replace and pop names with a MenuAction.
            /// </summary>
            public const string PUSH_MENU= "kmoo.notice.push_menu";
            public const string REPLACE_MENU= "kmoo.notice.replace_menu";
            public const string POP_MENU= "kmoo.notice.pop_menu";
            public const string UPDATE_MENU= "kmono.notice.update_menu";
            public const string MENU_PUSHED= "kmoo.notice.menu_pushed";
            public const string MENU_POPED= "kmoo.notice.menu_poped";
            public const string KEY_BACK ="kmoo.notice.backPress";
            public const string VERSION_CHECK = "kmoo.notice.versionCheck";
        }


        public class Key{
            
        }
    }
}
