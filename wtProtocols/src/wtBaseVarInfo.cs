/*
 * Empty cloneable base type from which the protocol's V type parameter must derive.
 */
namespace wtProtocols
{
    public class wtBaseVarInfo : wtClonableClass
    {
    }
}
