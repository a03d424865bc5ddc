/*
 * The kind of key action carried inside a licence information string.
 */
namespace QuariLix.Licence
{
    public enum LicenceKeyOperation {
        Create,
        Release,
        NotApplicable
    }
}
