/*
 * Lists all services through the generic ResourcesListComponent, grouped by the host each one runs
 * on, with one ServiceCardComponent per item. Creating a service through the list navigates to the
 * new service's details page. Each card's OnDeleted is wired to Reload.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Services;
using Shared.Rcl.Components;

namespace Shared.Rcl.Services
{
    [Route("/services/list")]
    public class ServicesListPage : ComponentBase
    {
        [Inject]
        private IResourceCollection Repo { get; set; } = default!;

        [Inject]
        private NavigationManager Nav { get; set; } = default!;

        /// <summary>
        /// The name is escaped as a path segment, so "web api" goes to
        /// "resources/services/web%20api". The method finishes synchronously and returns a
        /// completed task to fit the EventCallback signature.
        /// </summary>
        private Task NavigateToNewResource(string name)
        {
            Nav.NavigateTo("resources/services/" + Uri.EscapeDataString(name));
            return Task.CompletedTask;
        }

        private async Task Reload(string name)
        {
            await Repo.GetAllOfTypeAsync<Service>();
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Shared.Rcl.Components.ResourcesListComponent<RackPeek.Domain.Resources.Services.Service>>(0);
            __builder.AddComponentParameter(1, "Title", "Services");
            __builder.AddComponentParameter(2, "TestId", "services");
            // Only the first entry of RunsOn picks the group, so a service on several hosts
            // appears once. A missing or empty RunsOn list gives the fallback group.
            __builder.AddComponentParameter(3, "GroupBy", (Func<RackPeek.Domain.Resources.Services.Service, string>)((s) => { return s.RunsOn?.FirstOrDefault() ?? "Unknown"; }));
            // Turns on grouping so that the GroupBy selector above is used.
            __builder.AddComponentParameter(4, "ShouldGroup", true);
            __builder.AddComponentParameter(5, "OnCreated", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, NavigateToNewResource)));
            __builder.AddAttribute(6, "ItemTemplate", (Microsoft.AspNetCore.Components.RenderFragment<RackPeek.Domain.Resources.Services.Service>)((svc) => (__builder2) => {
                __builder2.OpenElement(7, "div");
                // Only spaces are replaced in the test id, so "my svc" gives
                // "services-list-item-my-svc", and other characters are left unchanged.
                __builder2.AddAttribute(8, "data-testid", "services-list-item-" + svc.Name.Replace(" ", "-"));
                __builder2.OpenComponent<ServiceCardComponent>(9);
                __builder2.AddComponentParameter(10, "Service", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<RackPeek.Domain.Resources.Services.Service>(svc));
                // Each card's deletion calls Reload with the deleted service's name.
                __builder2.AddComponentParameter(11, "OnDeleted", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Reload)));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
