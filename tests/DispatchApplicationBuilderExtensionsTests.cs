/*
 * Checks that UseDispatch on an application builder leads the Quartz-scheduled SignalJob to run,
 * seen through a semaphore the job releases and the test awaits.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Quartz;

namespace WooDispatch.Tests
{
    [TestClass]
    public class DispatchApplicationBuilderExtensionsTests
    {
        public class SignalJob(SemaphoreSlim ran) : IJob
        {
            public Task Execute(IJobExecutionContext context)
            {
                ran.Release();
                return Task.CompletedTask;
            }
        }

        [TestMethod]
        public async Task UseDispatchStartsJobsBuiltThroughTheAppServices()
        {
            // Starts at zero, so only the job's release lets the wait succeed.
            var ran = new SemaphoreSlim(0);
            var services = new ServiceCollection().AddLogging().AddSingleton(ran);
            services.AddQuartz(quartz => quartz.ScheduleJob<SignalJob>(trigger => trigger.StartNow()));

            new ApplicationBuilder(services.BuildServiceProvider()).UseDispatch();

            // WaitAsync returns false after five seconds without a release, failing the test.
            Assert.IsTrue(await ran.WaitAsync(TimeSpan.FromSeconds(5)));
        }
    }
}
