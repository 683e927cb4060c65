/// <summary>
/// Recipe item linked to the Combine it belongs to; initDB loads RecipeInfoData by ItemNo, and
/// Parent stays null until then.
/// </summary>
public class Recipe : Item {

    #region InfoData

    public struct RecipeInfoData {
        public Combine Parent;

        public RecipeInfoData(Combine _Parent) {
            Parent = _Parent;
        }
    }
    #endregion

    public RecipeInfoData InfoData;

    public Combine Parent { get { return InfoData.Parent; } }

    protected override void initDB() {
        base.initDB();
        InfoData = SingleInstance<ClientDataManager>.Instance.getRecipeData(ItemNo);
    }
}
