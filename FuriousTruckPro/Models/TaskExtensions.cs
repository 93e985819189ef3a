using System;
using System.Threading.Tasks;

namespace FuriousTruckPro.Models
{
    public static class TaskExtensions
    {
        /// <summary>
        /// The when filter means exceptions are only caught when onException is given; otherwise
        /// they are rethrown from an async void method, where the caller cannot catch them.
        /// </summary>
        static public async void SafeFireAndForget(this Task task, bool returnToCallingContext, Action<Exception> onException = null)
        {
            try
            {
                await task.ConfigureAwait(returnToCallingContext);
            }

            // if the provided action is not null, catch and  
            // pass the thrown exception
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }
    }
}
