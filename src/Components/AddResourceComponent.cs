/*
 * Renders a one-field form that creates a new resource of type TResource by name, then reports the
 * result to the parent. Typing updates _name through a two-way binding, and the button runs
 * CreateAsync. CreateAsync checks the name, trims it and passes it, together with the RunsOn
 * parameter, to the injected add use case. On success it clears the field and raises OnCreated
 * with the trimmed name. Any exception from the use case is caught, and its message is shown in
 * the error block under the form.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources;
using RackPeek.Domain.UseCases;

namespace Shared.Rcl.Components
{
    public class AddResourceComponent<TResource> : ComponentBase where TResource : Resource
    {
        /// <summary>
        /// Bound to the input and reset to empty after each successful create.
        /// </summary>
        private string _name = string.Empty;
        /// <summary>
        /// Holds the message shown under the form; the error block is rendered only while this is
        /// non-null.
        /// </summary>
        private string? _error;
        /// <summary>
        /// True only while the add call is in flight, and it disables the button during that time.
        /// </summary>
        private bool _isSubmitting;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "border border-zinc-800 rounded p-4 bg-zinc-900");
            // Test ids come from the lowercased resource kind, so a kind of "Server" gives
            // "add-server-root", "add-server-input" and so on.
            __builder.AddAttribute(2, "data-testid", ("add-" + ResourceTypeLower) + "-root");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "text-zinc-100 mb-3");
            __builder.AddAttribute(5, "data-testid", ("add-" + ResourceTypeLower) + "-title");
            __builder.AddMarkupContent(6, "\n        Add ");
            __builder.AddContent(7, ResourceType);
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\n\n    ");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "flex gap-2");
            __builder.AddAttribute(11, "data-testid", ("add-" + ResourceTypeLower) + "-form");
            __builder.OpenElement(12, "input");
            __builder.AddAttribute(13, "class", "flex-1 bg-zinc-950 border border-zinc-800 rounded px-3 py-2 text-sm text-zinc-200 placeholder-zinc-600 focus:outline-none focus:border-zinc-600");
            __builder.AddAttribute(14, "placeholder", Placeholder);
            __builder.AddAttribute(15, "data-testid", ("add-" + ResourceTypeLower) + "-input");
            __builder.AddAttribute(16, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(_name));
            // This binds on oninput rather than onchange, so _name changes on every keystroke and
            // the latest text is used when the button is clicked.
            __builder.AddAttribute(17, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => _name = __value, _name));
            __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement();
            __builder.AddMarkupContent(18, "\n\n        ");
            __builder.OpenElement(19, "button");
            __builder.AddAttribute(20, "class", "px-4 py-2 text-sm rounded bg-zinc-800 hover:bg-zinc-700 text-zinc-100 disabled:opacity-50");
            __builder.AddAttribute(21, "disabled", _isSubmitting);
            __builder.AddAttribute(22, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CreateAsync));
            __builder.AddAttribute(23, "data-testid", ("add-" + ResourceTypeLower) + "-button");
            __builder.AddMarkupContent(24, "\n            add\n        ");
            __builder.CloseElement();
            __builder.CloseElement();
            if (_error is not null)
            {
                __builder.OpenElement(25, "div");
                __builder.AddAttribute(26, "class", "mt-2 text-sm text-red-400");
                __builder.AddAttribute(27, "data-testid", ("add-" + ResourceTypeLower) + "-error");
                __builder.AddContent(28, _error);
                __builder.CloseElement();
            }
            __builder.CloseElement();
        }

        private string ResourceTypeLower => Resource.GetKind<TResource>().ToLower();
        private string ResourceType => Resource.GetKind<TResource>();

        [Inject]
        private IAddResourceUseCase<TResource> AddResource { get; set; } = null!;

        [Parameter]
        public EventCallback<string> OnCreated { get; set; }

        [Parameter]
        public string? Placeholder { get; set; }
        /// <summary>
        /// Handed to the add use case as is; the form never edits or checks it, so it may be null
        /// if the parent does not set it.
        /// </summary>
        [Parameter]
        public List<string> RunsOn { get; set; }

        async Task CreateAsync()
        {
            // Clears any earlier error so that a retry starts with no message.
            _error = null;

            // A blank or whitespace-only name stops here and never reaches the use case.
            if (string.IsNullOrWhiteSpace(_name))
            {
                _error = "name is required";
                return;
            }

            try
            {
                _isSubmitting = true;

                // Only the trimmed name is stored and passed on, so "  web  " is created as "web".
                var name = _name.Trim();
                await AddResource.ExecuteAsync(name, RunsOn);

                // The field is cleared only after the add succeeds, so the typed text stays in
                // place when an error occurs.
                _name = string.Empty;
                await OnCreated.InvokeAsync(name);
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the OnCreated handler, is shown as its
                // plain message.
                _error = ex.Message;
            }
            finally
            {
                _isSubmitting = false;
            }
        }
    }
}
