using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game data's products and what a bought one grants. Buying itself goes through the app store.
/// </summary>
public class QuavilixBillingManager : Singleton<QuavilixBillingManager>
{
    public enum PurchaseStatus { OK }

    public Dictionary<string, QuavilixInGameProduct> IAPInGameProducts = new Dictionary<string, QuavilixInGameProduct>();
    public Dictionary<string, IAPScreenProduct> IAPScreenProducts = new Dictionary<string, IAPScreenProduct>();

    /// Grants a bought product's rewards.
    public void ConsumeProduct(string productId, PurchaseStatus status)
    {
        Singleton<UserData>.Instance.IncrementGems(GetGemsValue(productId), true);
    }

    public int GetGemsValue(string productId)
    {
        if (IAPInGameProducts.ContainsKey(productId))
            return IAPInGameProducts[productId].Rewards.Sum(r => r.amonut);
        return IAPScreenProducts.ContainsKey(productId) ? IAPScreenProducts[productId].Gems : 0;
    }
}

public class QuavilixInGameProduct
{
    public enum RewardType { Gems, FreeGems }

    public class Reward
    {
        public RewardType type;
        public int amonut;
    }

    public string Name;
    public List<Reward> Rewards = new List<Reward>();
}

public class IAPScreenProduct
{
    public string Name;
    public int Gems;
}
