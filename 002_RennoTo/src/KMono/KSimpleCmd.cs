using KMono.Inner;

namespace KMono
{
	//when this command be executed.
	//it will send `notice` to all `Monos / Proxies`
	public class KSimpleCmd : KNotifier, ICmd 
	{
		
		/// <summary>
		/// Does nothing on construction; subclasses put their work in Execute.
		/// </summary>
		public KSimpleCmd(){
		}

		/// <summary>
		/// Base Execute does nothing, so a subclass must override it to act on the notice.
		/// </summary>
		public virtual void Execute(INotice notice){
		}

	}
}
