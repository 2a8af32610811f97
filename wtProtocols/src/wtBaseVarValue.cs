/*
 * Empty cloneable base type from which the protocol's H type parameter must derive.
 */
namespace wtProtocols
{
    public class wtBaseVarValue : wtClonableClass
    {
    }
}
