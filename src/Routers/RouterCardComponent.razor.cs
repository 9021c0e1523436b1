/*
 * Shows one router as a card and lets the user edit its fields, add, edit or delete ports, and
 * delete, rename or clone the router, each through an injected use case. Field edits go into a
 * detached edit model, so the bound Router changes only after Save. Port actions share an index
 * that OpenAddPort or OpenEditPort sets before the modal submits. After each save or port change,
 * the router is reloaded by name so the card shows the stored values.
 */
using Microsoft.AspNetCore.Components;
using RackPeek.Domain.Resources.Routers;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Ports;
using Shared.Rcl.Components;
using Shared.Rcl.Modals;

namespace Shared.Rcl.Routers;

public partial class RouterCardComponent : ComponentBase
{
    // ===================== PARAMETERS =====================

    [Parameter, EditorRequired]
    public Router Router { get; set; }

    /// <summary>
    /// Receives the deleted router's name, and only if a handler is bound.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnDeleted { get; set; }

    // ===================== EDIT MODEL =====================

    private bool _isEditing = false;

    /// <summary>
    /// Holds a detached copy of the editable fields, so typing never changes Router until Save
    /// sends them.
    /// </summary>
    private RouterEditModel _edit = new();

    public class RouterEditModel
    {
        public string? Model { get; set; }
        public bool? Managed { get; set; }
        public bool? Poe { get; set; }
        public string? Notes { get; set; }

        /// <summary>
        /// Copies the four editable values into a new model, so a cancelled edit leaves the router
        /// untouched.
        /// </summary>
        public static RouterEditModel From(Router Router) => new()
        {
            Model = Router.Model,
            Managed = Router.Managed,
            Poe = Router.Poe,
            Notes = Router.Notes,
        };
    }

    private void BeginEdit()
    {
        // A fresh snapshot is taken on each edit, so values from an earlier cancelled edit are
        // dropped.
        _edit = RouterEditModel.From(Router);
        _isEditing = true;
    }

    private async Task Save()
    {
        // The form closes before the update is awaited, so it closes whatever the update returns.
        _isEditing = false;

        await UpdateUseCase.ExecuteAsync(
            Router.Name,
            _edit.Model,
            _edit.Managed,
            _edit.Poe,
            _edit.Notes
        );

        // Reloading by name replaces Router with the stored record instead of keeping the edit
        // model's values.
        Router = await GetByNameUseCase.ExecuteAsync(Router.Name);
    }

    private void Cancel()
    {
        _isEditing = false;
    }

    // ===================== PORT HANDLING =====================

    private int _editingPortIndex = -1;
    /// <summary>
    /// Together with _editingPortIndex, -1 and null mean the modal is adding a new port.
    /// </summary>
    private Port? _editingPort;
    private bool _portModalOpen = false;

    private void OpenAddPort()
    {
        _editingPortIndex = -1;
        _editingPort = null;
        _portModalOpen = true;
    }

    private void OpenEditPort(Port port)
    {
        // The list is made non-null before IndexOf is called on it.
        Router.Ports ??= [];

        // If the port is not in the list, IndexOf gives -1, so a later submit adds a port instead
        // of updating one.
        _editingPortIndex = Router.Ports.IndexOf(port);
        _editingPort = port;
        _portModalOpen = true;
    }

    private async Task HandlePortSubmit(Port port)
    {
        // For example, index -1 adds a port and index 2 updates the third port in the list.
        if (_editingPortIndex < 0)
        {
            await AddPortUseCase.ExecuteAsync(
                Router.Name,
                port.Type,
                port.Speed,
                port.Count
            );
        }
        else
        {
            await UpdatePortUseCase.ExecuteAsync(
                Router.Name,
                _editingPortIndex,
                port.Type,
                port.Speed,
                port.Count
            );
        }

        Router = await GetByNameUseCase.ExecuteAsync(Router.Name);
        // Forces a re-render so the reloaded port list appears at once.
        StateHasChanged();
    }

    private async Task HandlePortDelete(Port _)
    {
        // Removes the port at the index stored by OpenEditPort; the port argument is not used.
        await RemovePortUseCase.ExecuteAsync(Router.Name,
                    _editingPortIndex
                );

        Router = await GetByNameUseCase.ExecuteAsync(Router.Name);
        StateHasChanged();
    }

    // ===================== DELETE SUPPORT =====================

    private bool _confirmDeleteOpen = false;

    private void ConfirmDelete()
    {
        _confirmDeleteOpen = true;
    }

    private async Task DeleteRouter()
    {
        _confirmDeleteOpen = false;

        await DeleteUseCase.ExecuteAsync(Router.Name);

        // HasDelegate skips the call when no parent handler is bound.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Router.Name);
    }

    // ===================== RENAME SUPPORT =====================

    private bool _renameOpen = false;

    private void OpenRename()
    {
        _renameOpen = true;
    }

    [Inject]
    private NavigationManager Nav { get; set; } = default!;

    private async Task HandleRenameSubmit(string newName)
    {
        // After the rename, the page goes to the new name, escaped so that "core rtr" becomes
        // "core%20rtr".
        await RenameUseCase.ExecuteAsync(Router.Name, newName);

        // Navigate to the renamed resource page
        Nav.NavigateTo(
            $"resources/hardware/{Uri.EscapeDataString(newName)}",
            forceLoad: false
        );
    }


    // ===================== CLONE SUPPORT =====================

    private bool _cloneOpen = false;

    private void OpenClone()
    {
        _cloneOpen = true;
    }

    [Inject]
    private ICloneResourceUseCase<Router> CloneUseCase { get; set; } = default!;
    [Inject]
    private IRenameResourceUseCase<Router> RenameUseCase { get; set; } = default!;
    [Inject]
    private IDeleteResourceUseCase<Router> DeleteUseCase { get; set; } = default!;
    [Inject]
    private IRemovePortUseCase<Router> RemovePortUseCase { get; set; } = default!;
    [Inject]
    private IUpdatePortUseCase<Router> UpdatePortUseCase { get; set; } = default!;
    [Inject]
    private IAddPortUseCase<Router> AddPortUseCase { get; set; } = default!;
    [Inject]
    private IGetResourceByNameUseCase<Router> GetByNameUseCase { get; set; } = default!;
    [Inject]
    private UpdateRouterUseCase UpdateUseCase { get; set; } = default!;

    private async Task HandleCloneSubmit(string newName)
    {
        // Clones under the new name, then goes to that page with the same escaping as rename.
        await CloneUseCase.ExecuteAsync(
            Router.Name,
            newName
        );

        // Navigate to the cloned resource page
        Nav.NavigateTo(
            $"resources/hardware/{Uri.EscapeDataString(newName)}",
            forceLoad: false
        );
    }
}
