/*
 * Decides whether a new model value counts as a critical change.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.Model {
    public interface IModelCriticalChangesQualifier<in TModel>
    {
        bool DoesModelCriticalyChanged(TModel newValue);
    }
}
