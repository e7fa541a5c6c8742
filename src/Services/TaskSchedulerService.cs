/*
 * Runs actions on timers. Recurring tasks each get a System.Timers.Timer, kept in a static list
 * until StopRecurringTask disposes them all. A single daily task uses a one-shot
 * System.Threading.Timer that re-arms itself after each run, and status text goes out through the
 * TaskExecuted event.
 */
namespace ZenroZa.Services
{
    public static class TaskSchedulerService
    {
        private static readonly List<System.Timers.Timer> recurringTimers = new();
        private static System.Threading.Timer? dailyTimer;

        public static event Action<string>? TaskExecuted;

        public static void StartRecurringTask(string taskName, TimeSpan interval, Action task)
        {
            if (interval <= TimeSpan.Zero)
            {
                TaskExecuted?.Invoke($"Não foi possível concluir a tarefa de {taskName}. O intervalo deve ser maior que zero, verifique seu arquivo 'config.json'.");
                return;
            }

            // AutoReset keeps its default of true, so the task repeats. Elapsed runs on the thread
            // pool, so a task that takes longer than the interval can overlap its next run.
            var recurringTimer = new System.Timers.Timer(interval.TotalMilliseconds);
            recurringTimer.Elapsed += (sender, e) =>
            {
                task();
            };
            recurringTimer.Start();
            recurringTimers.Add(recurringTimer);

            OnTaskExecuted($"Tarefa automática de {taskName} iniciada em {DateTime.Now}");
        }

        public static void StopRecurringTask()
        {
            foreach (var recurringTimer in recurringTimers)
            {
                recurringTimer.Stop();
                recurringTimer.Dispose();
            }
            recurringTimers.Clear();
        }

        public static void ScheduleDailyTask(string timeOfDay, Action task)
        {
            TimeSpan timeOfDayTimeSpan = TimeSpan.Parse(timeOfDay);

            TimeSpan now = DateTime.Now.TimeOfDay;
            TimeSpan delay = timeOfDayTimeSpan - now;

            if (delay < TimeSpan.Zero)
            {
                // A target of 07:30 at 08:00 gives -00:30, and adding 24 hours gives a 23:30 wait.
                // TimeSpan.Parse throws on text it cannot read.
                delay = delay.Add(new TimeSpan(24, 0, 0));
            }

            int dueTimeMillis = (int)delay.TotalMilliseconds;
            dailyTimer = new System.Threading.Timer(_ =>
            {
                task();
                // Re-arming comes after the task, so if the task throws, no further daily run is
                // scheduled. dailyTimer keeps only the newest timer.
                ScheduleDailyTask(timeOfDay, task);
            }, null, dueTimeMillis, Timeout.Infinite);
        }


        private static void OnTaskExecuted(string message)
        {
            TaskExecuted?.Invoke(message);
        }
    }
}
