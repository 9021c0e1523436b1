/*
 * Page routed at /yaml that sets the browser title to "Yaml" and shows a header with a link to the
 * Ansible inventory page. Below it, the file component lets the user view, edit, validate and
 * empty one fixed configuration file. Everything loading, saving or validating that file happens
 * inside that component, not in this page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Shared.Rcl;

[Route("/yaml")]
public class YamlFilePage : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.AddContent(2, "Yaml");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "min-h-screen bg-zinc-950 text-zinc-200 font-mono p-6");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "mb-4 flex justify-between items-center");
        builder.AddMarkupContent(8, "<div class=\"text-zinc-400 text-sm\">\n            Raw YAML Configuration\n        </div>\n\n        ");
        builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(9);
        // The relative href resolves against the app's base address, so it leads to
        // ansible/inventory under it.
        builder.AddComponentParameter(10, "href", "ansible/inventory");
        builder.AddComponentParameter(11, "class", "text-sm text-emerald-400 hover:text-emerald-300 transition");
        builder.AddComponentParameter(12, "data-testid", "yaml-to-ansible-link");
        builder.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.AddMarkupContent(14, "\n            → Open Ansible Inventory Generator\n        ");
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(15, "\n\n    ");
        builder.OpenComponent<YamlFileComponent>(16);
        // The path is fixed, so this page always edits that one file; no OnDeleted handler is
        // passed, so emptying the file notifies no one here.
        builder.AddComponentParameter(17, "Path", "config/config.yaml");
        builder.CloseComponent();
        builder.CloseElement();
    }
}
