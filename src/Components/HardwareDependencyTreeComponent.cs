/*
 * Draws one hardware item's dependency tree as nested, bordered cards. Each system in Tree.Systems
 * becomes a NavLink card to its system page, and under it is either a list of service cards or a
 * "No services" note. Each service card links to the service's page and, when the service has a
 * network string, also shows that string as an external link that opens in a new tab. A null Tree
 * renders a "No data." message instead.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources.Hardware;
using RackPeek.Domain.Resources.Services;

namespace Shared.Rcl.Components
{
    public class HardwareDependencyTreeComponent : ComponentBase
    {
        [Parameter, EditorRequired]
        public HardwareDependencyTree Tree { get; set; } = default!;

        /// <summary>
        /// Turns a blank or whitespace network string into null, so the caller can skip the link
        /// with a simple emptiness check.
        /// </summary>
        private static string? BuildServiceSubtitle(Service service)
        {
            var url = service.NetworkString();

            if (string.IsNullOrWhiteSpace(url))
                return null;

            return url;
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Guards against a null Tree even though the parameter is marked as required, and
            // exits before any container is opened.
            if (Tree is null)
            {
                __builder.AddMarkupContent(0, "<div class=\"text-zinc-500 text-sm\">\n        No data.\n    </div>");
                return;
            }
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "space-y-4");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "ml-4 space-y-4 border-l border-zinc-800 pl-4");
            foreach (var systemTree in Tree.Systems)
            {
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "space-y-2");
                __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(7);
                // The system name is escaped for use as a URL path segment, so "db 01" becomes
                // "resources/systems/db%2001".
                __builder.AddComponentParameter(8, "href", "resources/systems/" + Uri.EscapeDataString(systemTree.System.Name));
                __builder.AddComponentParameter(9, "class", "block");
                __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenElement(11, "div");
                    __builder2.AddAttribute(12, "class", "border border-zinc-800 rounded bg-zinc-900 p-3");
                    __builder2.OpenElement(13, "div");
                    __builder2.AddAttribute(14, "class", "text-zinc-100");
                    __builder2.AddContent(15, systemTree.System.Name);
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(16, "\n                            ");
                    __builder2.AddMarkupContent(17, "<div class=\"text-xs text-zinc-500 mt-1\">\n                                System\n                            </div>");
                    __builder2.CloseElement();
                }
                ));
                __builder.CloseComponent();
                // An empty services list gets an italic placeholder instead of an empty bordered
                // container.
                if (systemTree.Services.Any())
                {
                    __builder.OpenElement(18, "div");
                    __builder.AddAttribute(19, "class", "ml-4 space-y-2 border-l border-zinc-800 pl-4");
                    foreach (var service in systemTree.Services)
                    {
                        // NetworkString is read twice per service: here to supply the anchor's
                        // href, and again inside BuildServiceSubtitle to supply the link text and
                        // decide whether to show it.
                        var url = service.NetworkString();
                        __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(20);
                        __builder.AddComponentParameter(21, "href", "resources/services/" + Uri.EscapeDataString(service.Name));
                        __builder.AddComponentParameter(22, "class", "block");
                        __builder.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenElement(24, "div");
                            __builder2.AddAttribute(25, "class", "border border-zinc-800 rounded bg-zinc-900 p-2 hover:border-zinc-700");
                            __builder2.OpenElement(26, "div");
                            __builder2.AddAttribute(27, "class", "text-zinc-200 text-sm");
                            __builder2.AddContent(28, service.Name);
                            __builder2.CloseElement();
                            var subtitle = BuildServiceSubtitle(service);
                            __builder2.OpenElement(29, "div");
                            __builder2.AddAttribute(30, "class", "text-xs text-zinc-500 mt-1");
                            __builder2.AddMarkupContent(31, "\n                                            Service -\n");
                            if (!string.IsNullOrEmpty(subtitle))
                            {
                                __builder2.OpenElement(32, "a");
                                __builder2.AddAttribute(33, "href", url);
                                __builder2.AddAttribute(34, "target", "_blank");
                                __builder2.AddAttribute(35, "rel", "noopener noreferrer");
                                __builder2.AddAttribute(36, "class", "underline hover:text-emerald-400");
                                // Stops the click from bubbling up to the surrounding NavLink
                                // card, so clicking the address opens it in a new tab.
                                Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder2, 37, "onclick", true);
                                __builder2.AddContent(38, subtitle);
                                __builder2.CloseElement();
                            }
                            __builder2.CloseElement();
                            __builder2.CloseElement();
                        }
                        ));
                        __builder.CloseComponent();
                    }
                    __builder.CloseElement();
                }
                else
                {
                    __builder.AddMarkupContent(39, "<div class=\"ml-4 text-xs text-zinc-600 italic\">\n                            No services\n                        </div>");
                }
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
