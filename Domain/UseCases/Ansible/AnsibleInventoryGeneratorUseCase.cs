/*
 * Turns the stored resources into Ansible INI text. ExecuteAsync reads all resources once, then
 * appends tag groups in the order the options list them, then label-key groups, then the global
 * variables, each group written by AppendGroup. Problems never stop the run: an unmatched tag or
 * key only adds a warning to the returned InventoryResult.
 */
using System.Text;
using RackPeek.Domain.Persistence;
using RackPeek.Domain.Resources;

namespace RackPeek.Domain.UseCases.Ansible;

public class InventoryOptions
{
    public IReadOnlyList<string> GroupByTags { get; init; } = [];
    public IReadOnlyList<string> GroupByLabelKeys { get; init; } = [];
    public IDictionary<string, string> GlobalVars { get; init; } = new Dictionary<string, string>();
}

public record InventoryResult(string InventoryText, IReadOnlyList<string> Warnings);

/// <summary>
/// Writes an INI inventory of the stored resources: a group per requested tag, a group
/// key_value per value of each requested label key, then [all:vars]. A requested tag or key that
/// no resource carries gives a warning.
/// </summary>
public class AnsibleInventoryGeneratorUseCase(IResourceCollection resources)
{
    public async Task<InventoryResult> ExecuteAsync(InventoryOptions options)
    {
        // GetAllOfTypeAsync with Resource yields every kind, so hardware, systems and services can
        // all become hosts.
        var all = await resources.GetAllOfTypeAsync<Resource>();
        var text = new StringBuilder();
        var warnings = new List<string>();

        foreach (var tag in options.GroupByTags)
        {
            // Tag matching uses List.Contains and is case-sensitive, unlike name lookups.
            var tagged = all.Where(r => r.Tags?.Contains(tag) == true).ToList();
            if (tagged.Count == 0)
                warnings.Add($"No resource carries the tag '{tag}'.");
            else
                AppendGroup(text, tag, tagged);
        }

        foreach (var key in options.GroupByLabelKeys)
        {
            var labelled = all.Where(r => r.Labels?.ContainsKey(key) == true).ToList();
            if (labelled.Count == 0)
                warnings.Add($"No resource carries the label key '{key}'.");
            // Groups follow the first appearance of each value: key env with values prod, dev,
            // prod on three hosts gives [env_prod] with two hosts, then [env_dev] with one.
            foreach (var group in labelled.GroupBy(r => r.Labels![key]))
                AppendGroup(text, $"{key}_{group.Key}", group);
        }

        // With no global variables no [all:vars] header is written; each pair becomes one
        // name=value line.
        if (options.GlobalVars.Count > 0)
        {
            text.AppendLine("[all:vars]");
            foreach (var (name, value) in options.GlobalVars)
                text.AppendLine($"{name}={value}");
        }

        return new InventoryResult(text.ToString(), warnings);
    }

    /// <summary>
    /// Writes the bracketed header, one resource name per line, then a blank line that separates
    /// the group from the next section; a resource may appear in several groups.
    /// </summary>
    private static void AppendGroup(StringBuilder text, string group, IEnumerable<Resource> hosts)
    {
        text.AppendLine($"[{group}]");
        foreach (var host in hosts)
            text.AppendLine(host.Name);
        text.AppendLine();
    }
}
