using System.Globalization;
using System.Text.RegularExpressions;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;

namespace RackPeek.Domain.Persistence.Yaml;

/// <summary>
/// Reads a size written as a plain number of GB or with a unit (512MB, 2TB) as the number of GB
/// the model holds, and writes it back as a plain number.
/// </summary>
public partial class StorageSizeYamlConverter : IYamlTypeConverter
{
    private static readonly Dictionary<string, double> GigabytesPerUnit = new(StringComparer.OrdinalIgnoreCase)
    {
        [""] = 1,
        ["MB"] = 1.0 / 1024,
        ["GB"] = 1,
        ["TB"] = 1024,
    };

    [GeneratedRegex(@"^\s*(\d+(?:\.\d+)?)\s*([A-Za-z]*)\s*$")]
    private static partial Regex SizePattern();

    public bool Accepts(Type type) => type == typeof(double) || type == typeof(double?);

    public object? ReadYaml(IParser parser, Type type, ObjectDeserializer rootDeserializer)
    {
        var scalar = parser.Consume<Scalar>();
        if (type == typeof(double?) && scalar.Value is "" or "~" or "null" or "Null" or "NULL")
            return null;

        var match = SizePattern().Match(scalar.Value);
        if (!match.Success || !GigabytesPerUnit.TryGetValue(match.Groups[2].Value, out var factor))
            throw new YamlException(scalar.Start, scalar.End, $"'{scalar.Value}' is not a size");

        return double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) * factor;
    }

    public void WriteYaml(IEmitter emitter, object? value, Type type, ObjectSerializer serializer)
    {
        emitter.Emit(new Scalar(value is double size ? size.ToString(CultureInfo.InvariantCulture) : "null"));
    }
}
