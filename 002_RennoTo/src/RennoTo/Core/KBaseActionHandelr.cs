namespace RennoTo.Core
{
    /// <summary>
    /// Base for classes that report what happens to them as actions to one IActionHandler, with
    /// themselves as the sender.
    /// </summary>
    public class KBaseActionHandelr
    {
        public IActionHandler actionHandler;

        /// <summary>
        /// Actions are dropped while no handler is set.
        /// </summary>
        protected void SendActionToHander(string type, object data)
        {
            if (actionHandler != null)
            {
                actionHandler.handleAction(type, data, this);
            }
        }
    }
}
