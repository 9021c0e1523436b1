/*
 * Renders a list of breadcrumb links inside a flex column. An empty or null list renders just the
 * empty outer div. A single item is drawn as one plain link. Several items are stacked one per
 * row, each preceded by a tree glyph, and the last row gets the closing glyph.
 */
using Microsoft.AspNetCore.Components;
using static Shared.Rcl.Components.ResourceBreadCrumbComponent;

namespace Shared.Rcl.Components
{
    public class CrumbLevel : ComponentBase
    {
        /// <summary>
        /// Uses the Breadcrumb type from ResourceBreadCrumbComponent through the static import
        /// above.
        /// </summary>
        [Parameter, EditorRequired]
        public List<Breadcrumb> Items { get; set; } = new();

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "flex flex-col justify-center");
            // Null and an empty list both fall through, leaving the outer div empty.
            if (Items != null && Items.Count != 0)
            {
                // With one item there are no tree glyphs; the link is centred vertically in the
                // full height.
                if (Items.Count == 1)
                {
                    __builder.OpenElement(2, "div");
                    __builder.AddAttribute(3, "class", "flex items-center h-full");
                    __builder.OpenElement(4, "a");
                    __builder.AddAttribute(5, "class", "hover:text-white transition-colors");
                    __builder.AddAttribute(6, "href", Items[0].Href);
                    __builder.AddContent(7, Items[0].Label);
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(8, "div");
                    __builder.AddAttribute(9, "class", "flex flex-col gap-0.5");
                    for (var i = 0; i < Items.Count; i++)
                    {
                        var item = Items[i];
                        // Only the final row gets "└─". With three items the rows show "├─", "├─",
                        // "└─".
                        var isLast = i == Items.Count - 1;
                        __builder.OpenElement(10, "div");
                        __builder.AddAttribute(11, "class", "flex items-center gap-1");
                        __builder.OpenElement(12, "span");
                        __builder.AddAttribute(13, "class", "text-zinc-600 select-none");
                        __builder.AddContent(14, isLast ? "└─" : "├─");
                        __builder.CloseElement();
                        __builder.AddMarkupContent(15, "\n\n                    ");
                        __builder.OpenElement(16, "a");
                        __builder.AddAttribute(17, "class", "hover:text-white transition-colors");
                        __builder.AddAttribute(18, "href", item.Href);
                        __builder.AddContent(19, item.Label);
                        __builder.CloseElement();
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }
    }
}
