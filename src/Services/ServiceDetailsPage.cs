/*
 * Shows one service looked up by the name in the route. A breadcrumb comes first, then a loading,
 * not-found or details view chosen from _loading and _service. OnParametersSetAsync reloads the
 * service whenever the route parameter is set, and the details view hands the service to
 * ServiceCardComponent. When that card reports a deletion, the page navigates to the services
 * list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources.Services;

namespace Shared.Rcl.Services
{
    /// <summary>
    /// The ServiceName route segment fills the ServiceName parameter below.
    /// </summary>
    [Route("/resources/services/{ServiceName}")]
    public class ServiceDetailsPage : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;
        [Inject]
        private IResourceCollection Repo { get; set; } = default!;

        [Parameter]
        public string ServiceName { get; set; } = string.Empty;

        private Service? _service;
        /// <summary>
        /// Starts as true, so the first render shows the loading text rather than "not found".
        /// </summary>
        private bool _loading = true;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, "Service Details");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n\n");
            __builder.OpenComponent<Shared.Rcl.Components.ResourceBreadCrumbComponent>(4);
            __builder.AddComponentParameter(5, "ResourceType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Shared.Rcl.Components.ResourceType>(Shared.Rcl.Components.ResourceType.Service));
            __builder.AddComponentParameter(6, "ResourceName", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(ServiceName));
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\n\n");
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "min-h-screen bg-zinc-950 text-zinc-200 font-mono p-6");
            // Not-found is chosen only once loading has finished, so a null _service during a load
            // is shown as loading instead.
            if (_service is null && !_loading)
            {
                __builder.AddMarkupContent(10, "<div class=\"text-zinc-500\">Service not found</div>");
            }
            else if (_loading)
            {
                __builder.AddMarkupContent(11, "<div class=\"text-zinc-500\">loading service…</div>");
            }
            else
            {
                __builder.OpenElement(12, "h1");
                __builder.AddAttribute(13, "class", "text-lg text-zinc-100 mb-6");
                // In this branch _loading is false and _service is not null, so the null-forgiving
                // operator holds.
                __builder.AddContent(14, _service!.Name);
                __builder.AddContent(15, " (");
                __builder.AddContent(16, _service.Kind);
                __builder.AddMarkupContent(17, ")\n        ");
                __builder.CloseElement();
                __builder.OpenComponent<ServiceCardComponent>(18);
                __builder.AddComponentParameter(19, "Service", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<RackPeek.Domain.Resources.Services.Service>(_service));
                __builder.AddComponentParameter(20, "OnDeleted", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<string>>(EventCallback.Factory.Create<string>(this, OnDeleted)));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }
        /// <summary>
        /// Runs on every parameter set, including navigation to another service name. Loading is
        /// set back to true first so the old service is not shown as current.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            _loading = true;
            _service = await Repo.GetByNameAsync<Service>(ServiceName);
            _loading = false;

        }

        /// <summary>
        /// The deleted name is ignored; the page always returns to the services list.
        /// </summary>
        private void OnDeleted(string name)
        {
            NavigationManager.NavigateTo("/services/list");
        }
    }
}
