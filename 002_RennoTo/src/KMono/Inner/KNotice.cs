/*
 * An immutable notice made of a name that KNoticeCenter routes on, an optional body and a type
 * string, all fixed at construction.
 */
using System;
using KMono.Intefaces;
namespace KMono.Inner
{
    public class KNotice : INotice {

        protected string m_Name;
        protected string m_Type;

        protected object m_Body;
        public KNotice(string name, object body, string type)
        {
            m_Name = name;
            m_Body = body;
            m_Type = type;
        }

        #region INotice implementation

        public string Name {
            get {
                return m_Name;
            }
        }

        public string Type {
            get {
                return m_Type;
            }
        }

        public object Body {
            get {
                return m_Body;
            }
        }

        #endregion

        /// <summary>
        /// Formats all three fields, so a notice named x with a null body and type prints as
        /// Name:x,Body:,Type:.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("Name:{0},Body:{1},Type:{2}", this.m_Name, m_Body, m_Type);
        }
    }
}
