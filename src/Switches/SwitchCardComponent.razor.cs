/*
 * Code-behind for a Blazor card that shows one switch and lets the user edit its fields, manage
 * its ports, delete, rename or clone it. Each action calls an injected use case keyed by
 * Switch.Name. Save and both port handlers then re-fetch the switch by name and replace the Switch
 * parameter, so the card shows the stored state. Boolean fields choose which editor or modal is
 * open. The port modal shares _editingPortIndex, where -1 means adding and any other value is the
 * position of the port being edited.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Shared.Rcl.Components;
using Shared.Rcl.Modals;
using RackPeek.Domain.Resources.Switches;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Ports;

namespace Shared.Rcl.Switches;

partial class SwitchCardComponent
{
    public class SwitchEditModel
    {
        public string? Model { get; set; }
        public bool? Managed { get; set; }
        public bool? Poe { get; set; }
        public string? Notes { get; set; }
        
        /// <summary>
        /// Copies the switch's current values, so typing in the editor leaves Switch untouched
        /// until Save sends them to the use case.
        /// </summary>
        public static SwitchEditModel From(Switch Switch) => new()
        {
            Model = Switch.Model,
            Managed = Switch.Managed,
            Poe = Switch.Poe,
            Notes = Switch.Notes
        };
    }

    private bool _isEditing;
    private bool _portModalOpen;
    /// <summary>
    /// OpenAddPort and OpenEditPort set this before the modal opens, and the submit and delete
    /// handlers read it.
    /// </summary>
    private int _editingPortIndex;
    private Port? _editingPort;
    private bool _confirmDeleteOpen;
    private bool _renameOpen;
    private bool _cloneOpen;
    
    [Inject] private NavigationManager Nav { get; set; } = default!;
    [Inject] private IRenameResourceUseCase<Switch> RenameUseCase { get; set; } = default!;
    [Inject] private ICloneResourceUseCase<Switch> CloneUseCase { get; set; } = default!;
    [Inject] private IDeleteResourceUseCase<Switch> DeleteUseCase { get; set; } = default!;
    [Inject] private IRemovePortUseCase<Switch> RemovePortUseCase { get; set; } = default!;
    [Inject] private IUpdatePortUseCase<Switch> UpdatePortUseCase { get; set; } = default!;
    [Inject] private IAddPortUseCase<Switch> AddPortUseCase { get; set; } = default!;
    [Inject] private IGetResourceByNameUseCase<Switch> GetByNameUseCase { get; set; } = default!;
    [Parameter, EditorRequired] public Switch Switch { get; set; } = default!;
 
    
    // EDIT
    [Inject] private UpdateSwitchUseCase UpdateUseCase { get; set; } = default!;

    
    private SwitchEditModel _edit = new();
    private void BeginEdit()
    {
        // Cancel only hides the editor, and the next BeginEdit overwrites whatever _edit still
        // holds.
        _edit = SwitchEditModel.From(Switch);
        _isEditing = true;
    }

    // Save it back
    private async Task Save()
    {
        _isEditing = false;
 

        await UpdateUseCase.ExecuteAsync(
            Switch.Name,
            _edit.Model,
            _edit.Managed,
            _edit.Poe,
            _edit.Notes);

        // Reload the switch
        Switch = await GetByNameUseCase.ExecuteAsync(Switch.Name);
    }
    
    // cancel editing
    private void Cancel()
    {
        _isEditing = false;
    }
    
    // Ports editing
 
    private void OpenAddPort()
    {
        _editingPortIndex = -1;
        _editingPort = default;
        _portModalOpen = true;
    }

    private void OpenEditPort(Port port)
    {
        // Ports must be non-null for IndexOf to run. If the port is not in the list, IndexOf gives
        // -1, which HandlePortSubmit then treats as an add.
        Switch.Ports ??= [];
        _editingPortIndex = Switch.Ports.IndexOf(port);
        _editingPort = port;
        _portModalOpen = true;
    }

    private async Task HandlePortSubmit(Port port)
    {
        // Editing the third port gives index 2, so the update targets position 2. After
        // OpenAddPort the index is -1, so the port is added instead.
        if (_editingPortIndex < 0)
            await AddPortUseCase.ExecuteAsync(Switch.Name, port.Type, port.Speed, port.Count);
        else
            await UpdatePortUseCase.ExecuteAsync(Switch.Name, _editingPortIndex, port.Type, port.Speed, port.Count);

        Switch = await GetByNameUseCase.ExecuteAsync(Switch.Name);
        // The reload replaces the parameter value only inside this component, and StateHasChanged
        // re-renders the card with it.
        StateHasChanged();
    }

    /// <summary>
    /// The port argument is ignored. Removal uses the index set by OpenEditPort.
    /// </summary>
    private async Task HandlePortDelete(Port _)
    {
        await RemovePortUseCase.ExecuteAsync(Switch.Name, _editingPortIndex);

        Switch = await GetByNameUseCase.ExecuteAsync(Switch.Name);
        StateHasChanged();
    }
    
    
    
    
    // delete
    [Parameter] public EventCallback<string> OnDeleted { get; set; }
    
    
    private void ConfirmDelete()
    {
        _confirmDeleteOpen = true;
    }
    
    private async Task DeleteSwitch()
    {
        _confirmDeleteOpen = false;
        await DeleteUseCase.ExecuteAsync(Switch.Name);

        // The card does not navigate after deleting. Removing it from view is left to a parent
        // that wired OnDeleted.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Switch.Name);
        
  
    }

    
    // rename

    private void OpenRename() => _renameOpen = true;

    private async Task HandleRenameSubmit(string newName)
    {
        await RenameUseCase.ExecuteAsync(Switch.Name, newName);
        // The new name is escaped so that spaces or slashes stay in one path segment. The card
        // navigates instead of reloading, because Switch.Name still holds the old name.
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }
    
    private void OpenClone() => _cloneOpen = true;

    private async Task HandleCloneSubmit(string newName)
    {
        await CloneUseCase.ExecuteAsync(Switch.Name, newName);
        // Cloning keeps the original and opens the copy's page.
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }
}
