/*
 * Code-behind for a Blazor card that shows one Desktop resource and edits it through injected use
 * cases. The CPU, drive, NIC and GPU lists share one pattern: an Open method records an index (-1
 * for add, otherwise the item's list position) and opens a modal, the submit handler picks the add
 * or update use case by that index, and the Desktop is then reloaded by name so the card shows
 * stored state. RAM and notes both go through the single desktop update use case, which takes
 * model, RAM and notes together. Delete reports to the parent through OnDeleted, while rename and
 * clone navigate to the new name's page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using RackPeek.Domain.Resources;
using RackPeek.Domain.Resources.Desktops;
using RackPeek.Domain.Resources.SubResources;
using RackPeek.Domain.UseCases;
using RackPeek.Domain.UseCases.Cpus;
using RackPeek.Domain.UseCases.Drives;
using RackPeek.Domain.UseCases.Gpus;
using RackPeek.Domain.UseCases.Nics;

namespace Shared.Rcl.Desktops;

public partial class DesktopCardComponent : ComponentBase
{
    /// <summary>
    /// Handlers replace this with a fresh copy loaded by name after each change, so it is also the
    /// card's working state.
    /// </summary>
    [Parameter, EditorRequired]
    public Desktop Desktop { get; set; } = default!;

    [Parameter]
    public EventCallback<string> OnDeleted { get; set; }

    private bool _isRamModalOpen;
    private bool _cpuModalOpen;
    /// <summary>
    /// -1 puts the CPU modal in add mode; any other value is the position in Desktop.Cpus that
    /// update and remove target.
    /// </summary>
    private int _editingCpuIndex;
    private Cpu? _editingCpu;

    private bool _driveModalOpen;
    private int _editingDriveIndex;
    private Drive? _editingDrive;

    private bool _nicModalOpen;
    private int _editingNicIndex;
    private Nic? _editingNic;

    private bool _gpuModalOpen;
    private int _editingGpuIndex;
    private Gpu? _editingGpu;

    private bool _confirmDeleteOpen;

    private bool _renameOpen;
    private bool _cloneOpen;

    [Inject] private NavigationManager Nav { get; set; } = default!;

    [Inject]
    private IRenameResourceUseCase<Desktop> RenameUseCase { get; set; } = default!;

    [Inject]
    private ICloneResourceUseCase<Desktop> CloneUseCase { get; set; } = default!;

    [Inject]
    private IRemoveGpuUseCase<Desktop> RemoveGpuUseCase { get; set; } = default!;
    [Inject]
    private IUpdateGpuUseCase<Desktop> UpdateGpuUseCase { get; set; } = default!;
    [Inject]
    private IAddGpuUseCase<Desktop> AddGpuUseCase { get; set; } = default!;

    [Inject]
    private IRemoveNicUseCase<Desktop> RemoveNicUseCase { get; set; } = default!;
    [Inject]
    private IUpdateNicUseCase<Desktop> UpdateNicUseCase { get; set; } = default!;
    [Inject]
    private IAddNicUseCase<Desktop> AddNicUseCase { get; set; } = default!;

    [Inject]
    private IRemoveDriveUseCase<Desktop> RemoveDriveUseCase { get; set; } = default!;
    [Inject]
    private IUpdateDriveUseCase<Desktop> UpdateDriveUseCase { get; set; } = default!;
    [Inject]
    private IAddDriveUseCase<Desktop> AddDriveUseCase { get; set; } = default!;

    [Inject]
    private IRemoveCpuUseCase<Desktop> RemoveCpuUseCase { get; set; } = default!;
    [Inject]
    private IUpdateCpuUseCase<Desktop> UpdateCpuUseCase { get; set; } = default!;
    [Inject]
    private IAddCpuUseCase<Desktop> AddCpuUseCase { get; set; } = default!;

    [Inject]
    private IDeleteResourceUseCase<Desktop> DeleteUseCase { get; set; } = default!;
    [Inject]
    private UpdateDesktopUseCase UpdateUseCase { get; set; } = default!;
    [Inject]
    private IGetResourceByNameUseCase<Desktop> GetByNameUseCase { get; set; } = default!;

    // Notes editing state
    private bool _editingNotes;
    /// <summary>
    /// Kept apart from Desktop.Notes so that cancelling discards the edit without touching the
    /// resource.
    /// </summary>
    private string? _notesDraft;

    //RAM
    private void EditRam()
    {
        _isRamModalOpen = true;
    }

    private async Task HandleRamSubmit(Ram value)
    {
        _isRamModalOpen = false;

        // A null value sends 0 for both size and speed. Notes go as null here, while SaveNotes
        // sends the draft.
        await UpdateUseCase.ExecuteAsync(
            Desktop.Name,
            Desktop.Model,
            value?.Size ?? 0,
            value?.Mts ?? 0,
            null
        );

        // The reload makes the card show what was stored rather than the object the modal
        // submitted.
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
    }



    //CPU

    private void OpenAddCpu()
    {
        _editingCpuIndex = -1;
        _editingCpu = null;
        _cpuModalOpen = true;
    }

    private void OpenEditCpu(Cpu cpu)
    {
        _editingCpu = cpu;
        // Creating an empty list lets IndexOf run on a desktop that has no CPUs yet.
        Desktop.Cpus ??= [];
        // IndexOf relies on the list's equality check. A CPU not found in the list yields -1, and
        // HandleCpuSubmit would then add a new CPU instead of updating.
        _editingCpuIndex = Desktop.Cpus.IndexOf(cpu);
        _cpuModalOpen = true;
    }

    private async Task HandleCpuSubmit(Cpu cpu)
    {
        Desktop.Cpus ??= [];
        // For example, OpenAddCpu leaves -1 and this branch adds a CPU. Editing the second CPU
        // leaves 1, so the else branch updates position 1.
        if (_editingCpuIndex < 0)
        {
            await AddCpuUseCase.ExecuteAsync(
                Desktop.Name,
                cpu.Model,
                cpu.Cores,
                cpu.Threads
            );
        }
        else
        {
            await UpdateCpuUseCase.ExecuteAsync(
                Desktop.Name,
                _editingCpuIndex,
                cpu.Model,
                cpu.Cores,
                cpu.Threads);

        }
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);


    }

    private async Task HandleCpuDelete(Cpu cpu)
    {
        // The position removed is the one OpenEditCpu recorded, so that method must have run first
        // for this CPU.
        await RemoveCpuUseCase.ExecuteAsync(Desktop.Name, _editingCpuIndex);
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
    }

    //Drive
    private void OpenAddDrive()
    {
        _editingDriveIndex = -1;
        _editingDrive = null;
        _driveModalOpen = true;
    }

    private void OpenEditDrive(Drive drive)
    {
        _editingDrive = drive;
        Desktop.Drives ??= [];
        // As with CPUs, an index of -1 here makes submit take the add path.
        _editingDriveIndex = Desktop.Drives.IndexOf(drive);
        _driveModalOpen = true;
    }

    private async Task HandleDriveSubmit(Drive drive)
    {
        Desktop.Drives ??= [];
        if (_editingDriveIndex < 0)
        {
            await AddDriveUseCase.ExecuteAsync(
                Desktop.Name,
                drive.Type,
                drive.Size
            );
        }
        else
        {
            await UpdateDriveUseCase.ExecuteAsync(
                Desktop.Name,
                _editingDriveIndex,
                drive.Type,
                drive.Size);

        }
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
        // Asks Blazor to render again now that Desktop holds the reloaded drives.
        StateHasChanged();

    }

    private async Task HandleDriveDelete(Drive drive)
    {
        // Removal uses the index OpenEditDrive recorded, so that method must have run first.
        await RemoveDriveUseCase.ExecuteAsync(Desktop.Name, _editingDriveIndex);
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
        StateHasChanged();
    }


    //NIC
    private void OpenAddNic()
    {
        _editingNicIndex = -1;
        _editingNic = null;
        _nicModalOpen = true;
    }

    private void OpenEditNic(Nic nic)
    {
        Desktop.Nics ??= [];
        // As with CPUs, a NIC that IndexOf does not find gives -1, and submit then adds it.
        _editingNicIndex = Desktop.Nics.IndexOf(nic);
        _editingNic = nic;
        _nicModalOpen = true;
    }

    private async Task HandleNicSubmit(Nic nic)
    {
        Desktop.Nics ??= [];
        if (_editingNicIndex < 0)
        {
            await AddNicUseCase.ExecuteAsync(
                Desktop.Name,
                nic.Type,
                nic.Speed,
                nic.Ports
            );
        }
        else
        {
            await UpdateNicUseCase.ExecuteAsync(
                Desktop.Name,
                _editingNicIndex,
                nic.Type,
                nic.Speed,
                nic.Ports);

        }
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);


    }
    private async Task HandleNicDelete(Nic nic)
    {
        // Removal uses the index OpenEditNic recorded, so that method must have run first.
        await RemoveNicUseCase.ExecuteAsync(Desktop.Name, _editingNicIndex);
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
    }

    private void OpenAddGpu()
    {
        _editingGpuIndex = -1;
        _editingGpu = null;
        _gpuModalOpen = true;
    }

    private void OpenEditGpu(Gpu gpu)
    {
        Desktop.Gpus ??= [];
        // As with CPUs, a GPU that IndexOf does not find gives -1, and submit then adds it.
        _editingGpuIndex = Desktop.Gpus.IndexOf(gpu);
        _editingGpu = gpu;
        _gpuModalOpen = true;
    }

    private async Task HandleGpuSubmit(Gpu gpu)
    {
        Desktop.Gpus ??= [];
        if (_editingGpuIndex < 0)
        {
            await AddGpuUseCase.ExecuteAsync(
                Desktop.Name,
                gpu.Model,
                gpu.Vram
            );
        }
        else
        {
            await UpdateGpuUseCase.ExecuteAsync(
                Desktop.Name,
                _editingGpuIndex,
                gpu.Model,
                gpu.Vram);

        }
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);


    }
    private async Task HandleGpuDelete(Gpu gpu)
    {
        // Removal uses the index OpenEditGpu recorded, so that method must have run first.
        await RemoveGpuUseCase.ExecuteAsync(Desktop.Name, _editingGpuIndex);
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
    }

    private void ConfirmDelete()
    {
        _confirmDeleteOpen = true;
    }

    private async Task DeleteDesktop()
    {
        // The dialog flag is cleared before the await, so Blazor's render at that await hides the
        // dialog while the delete runs.
        _confirmDeleteOpen = false;

        await DeleteUseCase.ExecuteAsync(Desktop.Name);

        // A card whose parent supplies no handler still deletes; only the notification is skipped.
        if (OnDeleted.HasDelegate)
            await OnDeleted.InvokeAsync(Desktop.Name);
    }

    private void OpenRename()
    {
        _renameOpen = true;
    }

    /// <summary>
    /// EscapeDataString keeps a name that contains spaces or slashes as a single path segment. The
    /// relative path resolves against the app's base URI.
    /// </summary>
    private async Task HandleRenameSubmit(string newName)
    {
        // Perform rename via use case
        await RenameUseCase.ExecuteAsync(Desktop.Name, newName);

        // Navigate to the new resource page (do not update local instance yet)
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }

    private void OpenClone()
    {
        _cloneOpen = true;
    }

    /// <summary>
    /// The source desktop is left as it is, and the page for the copy is opened by its new name.
    /// </summary>
    private async Task HandleCloneSubmit(string newName)
    {
        // Intentionally do NOT update local `Desktop` from the clone result.
        await CloneUseCase.ExecuteAsync(Desktop.Name, newName);
        // Navigate to the cloned resource page (hardware area uses `name`)
        Nav.NavigateTo($"resources/hardware/{Uri.EscapeDataString(newName)}");
    }

    // Notes editing methods
    private void BeginNotesEdit()
    {
        _editingNotes = true;
        // The draft starts from the stored notes, so an unchanged save writes back the same text.
        _notesDraft = Desktop.Notes;
    }

    private void CancelNotesEdit()
    {
        _editingNotes = false;
        _notesDraft = null;
    }

    /// <summary>
    /// The update use case needs model and RAM as well as notes, so the current values are passed
    /// back. A desktop with 32 at 3200 keeps those numbers, and a null Ram sends nulls instead of
    /// the 0s that HandleRamSubmit sends.
    /// </summary>
    private async Task SaveNotes()
    {
        _editingNotes = false;

        await UpdateUseCase.ExecuteAsync(
            Desktop.Name,
            Desktop.Model,
            Desktop.Ram?.Size,
            Desktop.Ram?.Mts,
            _notesDraft
        );

        // Reload before clearing the draft so the card shows the stored notes once edit mode is
        // off.
        Desktop = await GetByNameUseCase.ExecuteAsync(Desktop.Name);
        _notesDraft = null;
    }
}
