using System.Threading;

namespace ElviLio.Base
{
    /// <summary>
    /// A command whose OnExecute also runs OnAsyncExecute on a worker thread; overrides of
    /// OnExecute do their UI work there and call base.OnExecute for the background part.
    /// </summary>
    public class SAsyncCommand : SCommand
    {
        public override void OnExecute()
        {
            ThreadPool.QueueUserWorkItem(state => OnAsyncExecute(new string[0]));
        }

        protected virtual void OnAsyncExecute(string[] args)
        {
        }
    }
}
