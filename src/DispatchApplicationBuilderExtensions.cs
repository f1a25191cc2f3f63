/*
 * Starts a Quartz scheduler while the app pipeline is built, giving it a job factory from the
 * service container before it runs.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using Quartz.Spi;

namespace WooDispatch
{
    public static class DispatchApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseDispatch(this IApplicationBuilder builder)
        {
            var schedulerFactory = builder.ApplicationServices.GetRequiredService<ISchedulerFactory>();
            
            if (schedulerFactory != null)
            {
                // Blocks on the async call because this extension method is synchronous.
                var scheduler = schedulerFactory.GetScheduler().GetAwaiter().GetResult();
                // Set before Start, so every job instance comes from this factory.
                scheduler.JobFactory = builder.ApplicationServices.GetRequiredService<IJobFactory>();
                scheduler.Start().GetAwaiter().GetResult();
            }

            return builder;
        }
    }
}
