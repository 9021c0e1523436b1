using Microsoft.AspNetCore.Components;

namespace Shared.Rcl.Modals;

/// <summary>
/// Asks before an action such as a delete; ChildContent is the question. Confirm runs OnConfirm.
/// </summary>
public partial class ConfirmModal
{
    [Parameter] public string Title { get; set; } = "Confirm";

    [Parameter] public string ConfirmText { get; set; } = "Confirm";

    [Parameter] public string ConfirmClass { get; set; } = ModalShell.PrimaryButtonClass;

    [Parameter] public EventCallback OnConfirm { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    public override Task SubmitAsync() => RunAndCloseAsync(() => OnConfirm.InvokeAsync());
}
