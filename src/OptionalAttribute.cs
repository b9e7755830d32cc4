/// <summary>
/// The [Optional] of files that import no namespace for it; the same marker as
/// SC.Attributes.OptionalAttribute, which files name through an alias.
/// </summary>
public class OptionalAttribute : SC.Attributes.OptionalAttribute
{
}
