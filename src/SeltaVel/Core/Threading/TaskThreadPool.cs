using System.Collections.Generic;
using System.Threading.Tasks;

namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// Starts tasks that were created unstarted, and can wait until all of them have finished.
    /// </summary>
    public class TaskThreadPool
    {
        public TaskThreadPool(List<Task> tasks, bool waitForAll)
        {
            foreach (var task in tasks)
            {
                task.Start();
            }

            if (waitForAll)
            {
                Task.WaitAll(tasks.ToArray());
            }
        }
    }
}
