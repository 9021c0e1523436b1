/*
 * Builds an Ansible inventory from user settings and shows the text it produces. Three inputs hold
 * raw text: tags as a comma list, label keys as a comma list, and global variables as key=value
 * lines. Each input updates its field on change. Generate parses all three into InventoryOptions,
 * awaits the injected generator, and then shows the inventory text and any warnings it returns. A
 * null result or a thrown exception becomes a single warning and leaves the output empty.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.UseCases.Ansible;

namespace Shared.Rcl.Components
{
    [Route("/ansible/inventory")]
    public class AnsibleInventory : ComponentBase
    {
        [Inject]
        private AnsibleInventoryGeneratorUseCase InventoryUseCase { get; set; } = null!;

        /// <summary>
        /// Starting values that fill the form before the user edits it. They are parsed only when
        /// Generate is clicked.
        /// </summary>
        private string _groupByTagsRaw = "prod, staging";
        private string _groupByLabelsRaw = "env, site";
        private string _globalVarsRaw = "ansible_user=ansible\nansible_python_interpreter=/usr/bin/python3";

        /// <summary>
        /// Inventory text from the last successful run; it is cleared at the start of every run.
        /// </summary>
        private string _inventoryText = string.Empty;
        /// <summary>
        /// Replaced by a fresh list from each result, so whatever the generator returns is never
        /// shared with the page.
        /// </summary>
        private List<string> _warnings = [];

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "border border-zinc-800 rounded p-4 bg-zinc-900 max-w-5xl mx-auto");
            __builder.AddAttribute(2, "data-testid", "ansible-inventory-page");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "flex justify-between items-center mb-4");
            __builder.AddMarkupContent(5, "<div class=\"text-zinc-100 text-lg\">\n            Ansible Inventory Generator\n        </div>\n\n        ");
            __builder.OpenElement(6, "button");
            __builder.AddAttribute(7, "class", "text-sm bg-emerald-600 hover:bg-emerald-500 px-3 py-1 rounded text-white transition");
            __builder.AddAttribute(8, "data-testid", "generate-inventory-button");
            __builder.AddAttribute(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GenerateInventory));
            __builder.AddMarkupContent(10, "\n            Generate\n        ");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n\n    \n    ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "grid grid-cols-1 md:grid-cols-2 gap-4 mb-6");
            __builder.OpenElement(14, "div");
            __builder.AddMarkupContent(15, "<div class=\"text-zinc-400 mb-1\">Group By Tags</div>\n            ");
            __builder.OpenElement(16, "input");
            __builder.AddAttribute(17, "class", "w-full bg-zinc-800 text-zinc-200 p-2 rounded border border-zinc-700");
            __builder.AddAttribute(18, "placeholder", "prod, staging, dmz");
            __builder.AddAttribute(19, "data-testid", "group-by-tags-input");
            __builder.AddAttribute(20, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_groupByTagsRaw));
            // This is an onchange binding, so the field updates when the input loses focus or is
            // committed, not on every keystroke.
            __builder.AddAttribute(21, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _groupByTagsRaw = __value, _groupByTagsRaw));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\n            ");
            __builder.AddMarkupContent(23, "<div class=\"text-xs text-zinc-500 mt-1\">\n                Comma-separated tag names\n            </div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(24, "\n\n        \n        ");
            __builder.OpenElement(25, "div");
            __builder.AddMarkupContent(26, "<div class=\"text-zinc-400 mb-1\">Group By Labels</div>\n            ");
            __builder.OpenElement(27, "input");
            __builder.AddAttribute(28, "class", "w-full bg-zinc-800 text-zinc-200 p-2 rounded border border-zinc-700");
            __builder.AddAttribute(29, "placeholder", "env, site");
            __builder.AddAttribute(30, "data-testid", "group-by-labels-input");
            __builder.AddAttribute(31, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_groupByLabelsRaw));
            __builder.AddAttribute(32, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _groupByLabelsRaw = __value, _groupByLabelsRaw));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(33, "\n            ");
            __builder.AddMarkupContent(34, "<div class=\"text-xs text-zinc-500 mt-1\">\n                Creates groups like env_prod, site_london\n            </div>");
            __builder.CloseElement();
            __builder.AddMarkupContent(35, "\n\n        \n        ");
            __builder.OpenElement(36, "div");
            __builder.AddAttribute(37, "class", "md:col-span-2");
            __builder.AddMarkupContent(38, "<div class=\"text-zinc-400 mb-1\">Global Variables</div>\n            ");
            __builder.OpenElement(39, "textarea");
            __builder.AddAttribute(40, "class", "w-full bg-zinc-800 text-zinc-200 p-2 rounded border border-zinc-700 font-mono text-sm");
            __builder.AddAttribute(41, "rows", "4");
            __builder.AddAttribute(42, "placeholder", "ansible_user=ansible&#10;ansible_python_interpreter=/usr/bin/python3");
            __builder.AddAttribute(43, "data-testid", "global-vars-input");
            __builder.AddAttribute(44, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_globalVarsRaw));
            __builder.AddAttribute(45, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _globalVarsRaw = __value, _globalVarsRaw));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(46, "\n            ");
            __builder.AddMarkupContent(47, "<div class=\"text-xs text-zinc-500 mt-1\">\n                One per line: key=value\n            </div>");
            __builder.CloseElement();
            __builder.CloseElement();
            // The warnings box is hidden entirely when the list is empty.
            if (_warnings.Any())
            {
                __builder.OpenElement(48, "div");
                __builder.AddAttribute(49, "class", "border border-red-700 bg-red-900/40 text-red-300 p-3 rounded mb-4");
                __builder.AddAttribute(50, "data-testid", "inventory-warnings");
                __builder.AddMarkupContent(51, "<div class=\"font-semibold mb-1\">Warnings</div>\n            ");
                __builder.OpenElement(52, "ul");
                __builder.AddAttribute(53, "class", "list-disc ml-5 text-sm");
                foreach (var warning in _warnings)
                {
                    __builder.OpenElement(54, "li");
                    __builder.AddContent(55, warning);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.OpenElement(56, "div");
            __builder.AddMarkupContent(57, "<div class=\"text-zinc-400 mb-1\">Generated Inventory</div>\n        ");
            __builder.OpenElement(58, "textarea");
            __builder.AddAttribute(59, "class", "w-full bg-black text-emerald-400 p-3 rounded border border-zinc-800 font-mono text-sm");
            __builder.AddAttribute(60, "rows", "18");
            // The output box is read-only, and its text is set as the textarea's content from
            // _inventoryText on each render.
            __builder.AddAttribute(61, "readonly");
            __builder.AddAttribute(62, "data-testid", "inventory-output");
            __builder.AddContent(63, _inventoryText);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        async Task GenerateInventory()
        {
            try
            {
                // Old warnings and output are cleared first, so a failed run never leaves stale
                // inventory on screen.
                _warnings.Clear();
                _inventoryText = string.Empty;

                var options = new InventoryOptions
                {
                    GroupByTags = ParseCsv(_groupByTagsRaw),
                    GroupByLabelKeys = ParseCsv(_groupByLabelsRaw),
                    GlobalVars = ParseGlobalVars(_globalVarsRaw)
                };

                var result = await InventoryUseCase.ExecuteAsync(options);

                // A null result is shown as a warning instead of being dereferenced, and the
                // output stays empty.
                if (result is null)
                {
                    _warnings.Add("Inventory generation returned null.");
                    return;
                }

                _inventoryText = result.InventoryText;
                _warnings = result.Warnings.ToList();
            }
            catch (Exception ex)
            {
                // The list is cleared again here because a failure may come after some warnings
                // were already added.
                _warnings.Clear();
                _warnings.Add("Unexpected error: " + ex.Message);
            }
        }

        /// <summary>
        /// Splits on commas, trims each piece and drops blanks. For example, " prod, ,staging "
        /// gives ["prod", "staging"]: the empty split results are removed, and the space-only piece
        /// is trimmed to empty and filtered out. Blank input returns an empty list.
        /// </summary>
        private static IReadOnlyList<string> ParseCsv(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return [];

            return raw
                .Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .ToArray();
        }

        /// <summary>
        /// Parses one key=value pair per line into a case-insensitive dictionary. Lines without '='
        /// and lines with an empty key are skipped, and an empty value such as "k=" is kept as "".
        /// A later line overwrites an earlier key that differs only in case: "A=1\na=2" gives one
        /// entry, with the first spelling kept as the key and the value "2".
        /// </summary>
        private static IDictionary<string, string> ParseGlobalVars(string raw)
        {
            var result = new Dictionary<string, string>(
                StringComparer.OrdinalIgnoreCase);

            if (string.IsNullOrWhiteSpace(raw))
                return result;

            // Splitting on '\n' alone leaves any trailing '\r' from Windows line endings on the
            // line, and the Trim below removes it.
            var lines = raw.Split('\n', StringSplitOptions.RemoveEmptyEntries);

            foreach (var line in lines)
            {
                var trimmed = line.Trim();
                if (string.IsNullOrWhiteSpace(trimmed)) continue;

                // Splitting into at most two parts lets the value itself contain '=': "opts=a=b"
                // gives the key "opts" and the value "a=b".
                var parts = trimmed.Split('=', 2, StringSplitOptions.None);

                if (parts.Length != 2) continue;

                var key = parts[0].Trim();
                var value = parts[1].Trim();

                if (!string.IsNullOrWhiteSpace(key))
                    result[key] = value;
            }

            return result;
        }
    }
}
