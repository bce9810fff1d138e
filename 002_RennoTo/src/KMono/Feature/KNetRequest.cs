/*
 * Describes one network request: a URL, a timeout, a retry counter and form fields stored by key.
 * Each instance is numbered from a static counter.
 */
using System.Collections.Generic;

namespace KMono.Feature
{
    public class KNetRequest
    {
		public int retried;
        public string url;
        public float timeOut = 5.0f; //超时时间
        public KNetRequest(string url = "", bool absoluteUrl=false)
        {            
            this.url = url;
            // IDs start at 1 and rise by one per instance, so the first request gets 1 and the
            // second gets 2.
            this.requestID = SID++;
            this.formDic = new Dictionary<string, object>();
        }

        static int SID = 1;

        public int requestID { get;protected set;}

        public Dictionary<string, object> formDic { get;protected set;}

        public void AddField(string key, object value){
            formDic[key] = value;
        }

        public void RemoveField(string key){
            if(formDic.ContainsKey(key)){
                formDic.Remove(key);
            }
        }
    }
}
