/*
 * Runs a host from start to finish. It takes the shared root context and registers an application
 * that puts a service version into the root container. It then fills the root's log item and opens
 * a child request context whose own item collects a call, a status, a timed error and fields
 * inherited from the root, and prints that item in key order. Last, it builds an order URI by
 * adding a path segment and a query pair to a base address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Dorvanex;
using Autodesk.Dorvanex.Diagnostics;
using Unity;

namespace Dorvanex.Example
{
    /// <summary>
    /// The host's own context type, mapped to IExecutionContext in App.config.
    /// </summary>
    public class RequestContext : ExecutionContext
    {
        public RequestContext(IUnityContainer container) : base(container) { }
    }

    /// <summary>
    /// The host's application: registers the service version it is given.
    /// </summary>
    public class ExampleApplication : IApplication
    {
        public void Initialize(IExecutionContext context, IDictionary<string, object> properties)
        {
            // The cast requires a string under "version", which Main supplies as "1.4.2";
            // GetServiceVersion on the root later reads this instance back.
            context.Container.RegisterInstance<IServiceVersion>(new ServiceVersion((string)properties["version"]));
        }
    }

    public static class Program
    {
        public static void Main()
        {
            IExecutionContext root = ApplicationServices.Context;
            ApplicationServices.Instance.RegisterApplication<ExampleApplication>(
                new Dictionary<string, object> { { "version", "1.4.2" } });
            // GetServiceVersion returns null until an IServiceVersion is registered, so this line
            // has to follow RegisterApplication or GetVersion would fail on null.
            Console.WriteLine("Root context {0}, service version {1}", root.GetType().Name, root.GetServiceVersion().GetVersion());
            // The root item is filled before the child is created, so the request item can take
            // these fields from its ancestor.
            root.GetLogItem().SetSourceService("orders");
            root.GetLogItem().SetCorrelationId("c0ffee");

            using (IExecutionContext request = root.CreateChildContext())
            {
                LogItem item = request.GetLogItem();
                item.AddContextCall("GET /orders/42");
                item.SetStatus("500");
                // Disposing the timer writes the elapsed milliseconds into item, after the error
                // has been recorded inside the block.
                using (request.StartTimer(item))
                {
                    try
                    {
                        throw new InvalidOperationException("Order store unavailable.");
                    }
                    catch (Exception e)
                    {
                        item.Error(e);
                    }
                }
                Console.WriteLine("Request log item:");
                var log = new ConsoleLog("request", false);
                // CompleteProperties also merges global properties the item lacks; sorting by key
                // gives a fixed print order.
                foreach (var property in item.CompleteProperties.OrderBy(p => p.Key))
                    log.InfoFormat("  {0} = {1}", property.Key, property.Value);
            }

            var uri = new UriStringBuilder("http://localhost:8080/orders?page=1");
            uri.PathComponents.Add("42");
            uri.QueryComponents.Add("expand", "lines");
            Console.WriteLine("Order URI: {0}", uri);
        }
    }
}
