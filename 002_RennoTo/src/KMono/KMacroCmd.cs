/*
 * Runs queued command types in the order they were added. Each is built with its parameterless
 * constructor and executed with the same notice.
 */
using System.Collections;
using System.Collections.Generic;

using KMono;
using KMono.Inner;


namespace KMono
{
	//a collection of `KSimpleCmd`
	public class KMacroCmd : KNotifier, ICmd{

		private IList<System.Type> m_subCommands;

		public KMacroCmd(){

			m_subCommands = new List<System.Type>();

			InitMacroCmd();
		}

		protected virtual void InitMacroCmd(){
		}

		public virtual void Execute(INotice notice){

			while(m_subCommands.Count>0){


				//Cmd
				System.Type commandType = m_subCommands[0];
				//create instance
				object instance = System.Activator.CreateInstance(commandType);
				if(instance is ICmd){
					((ICmd)instance).Execute(notice);
				}

				// Removal happens only after a command runs, so the queue empties and a second
				// Execute does nothing.
				m_subCommands.RemoveAt(0);
			}
		}

		protected void AddSumCmd<T>() where T : ICmd{
			AddSubCmd(typeof(T));
		}

		protected void AddSubCmd(System.Type commandType) {
			m_subCommands.Add(commandType);
		}

	}
}
