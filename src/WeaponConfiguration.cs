/// <summary>
/// weapon configuration
/// </summary>
public class WeaponConfiguration  {
    /// <summary>
    /// Price data shared by shop items and weapon levels. Each setter stores its value and copies
    /// it into resource or unLockResource, so those objects must exist before a price is set.
    /// </summary>
    public class BaseCommodity {
        public int unlockLevel;
        public Resource resource;
        public Resource unLockResource;

        private int _cash;
        private int _gold;
        private int _unlockGold;
        private int _unlockCash;

        public int cash {
            get {
                return _cash;
            }
            set {
                _cash = value;
                // The copy goes one way: changing resource.cash directly leaves _cash and the cash
                // getter unchanged.
                resource.cash = _cash;
            }
        }

        public int gold {
            get {
                return _gold;
            }
            set {
                _gold = value;
                resource.gold = _gold;
            }
        }

        public int unlockGold {
            get {
                return _unlockGold;
            }
            set {
                _unlockGold = value;
                unLockResource.gold = _unlockGold;
            }
        }

        public int unlockCash {
            get {
                return _unlockCash;
            }
            set {
                _unlockCash = value;
                unLockResource.cash = _unlockCash;
            }
        }
    }

    /// <summary>
    /// A BaseCommodity plus the id, name, altasName and description that a shop entry carries.
    /// </summary>
    public class ShopItem:BaseCommodity {
        public string name;
        public string altasName;
        public string description;
        public string id;
    }

    /// <summary>
    /// weapon
    /// </summary>
    public class Weapon {
        public string id;
        public string name;
        public string showName;
        public string description;

        public int pricePerClip;
        public int buyClipCount;
        public string feature;
        /// <summary>
        /// Each entry holds a full stat set, with its own price and unlock cost through
        /// BaseCommodity.
        /// </summary>
        public WeaponProperty[] property;
    }

    public class WeaponProperty:BaseCommodity {
        public int damage;
        public double fireRate;
        public double reloadRate;
        public int ammo;
        public double acc;

        /// <summary>
        /// The R-prefixed doubles are separate fields beside the raw stats; setting one does not
        /// change the other.
        /// </summary>
        public double Rdamage;
        public double RfireRate;
        public double RreloadRate;
        public double Rammo;
        public double Racc;
    }

    /// <summary>
    /// bulletproof
    /// </summary>
    public class BulletProof:ShopItem {
        public int hp;
    }

    /// <summary>
    /// glove
    /// </summary>
    public class Glove:ShopItem {
        public double increaseCash;
    }

    /// <summary>
    /// goldenClip
    /// </summary>
    public class GoldenClip:ShopItem {

    }

    /// <summary>
    /// goldenBullet
    /// </summary>
    public class GoldenBullet:ShopItem {

    }

    /// <summary>
    /// normalGrenade
    /// </summary>
    public class NormalGrenade:ShopItem {
        /// <summary>
        /// NormalGrenade, HighGrenade and BurnGrenade each declare their own damage and range
        /// fields rather than sharing a base that holds them.
        /// </summary>
        public int damage;
        public double range;
    }

    /// <summary>
    /// highGrenade
    /// </summary>
    public class HighGrenade:ShopItem {
        public int damage;
        public double range;
    }

    /// <summary>
    /// burnGrenade
    /// </summary>
    public class BurnGrenade:ShopItem {
        public int damage;
        public double range;
    }

    /// <summary>
    /// HealthRecover
    /// </summary>
    public class HealthRecover:ShopItem {
        public int health;
    }

    /// <summary>
    /// TimeFreeze
    /// </summary>
    public class TimeFreeze:ShopItem {
        /// <summary>
        /// TimeFreeze and HeadLargen each carry a duration as a double.
        /// </summary>
        public double duration;
    }

    /// <summary>
    /// HeadLargen
    /// </summary>
    public class HeadLargen:ShopItem {
        public double duration;
    }

    /// <summary>
    /// ZombieAttractTarget
    /// </summary>
    public class ZombieAttractTarget:ShopItem {
        public int hp;
    }

    /// <summary>
    /// payment
    /// </summary>
    public class Payment:ShopItem {
        public int dollar;
        public double cutOffRate;
        public string sku;
        public bool isHot;
        public int buffUp;
        public bool isAvailable;
    }

    /// <summary>
    /// fail recommend
    /// </summary>
    public class FailRecommendItem {
        public string name;
        public string description;
        /// <summary>
        /// item is typed as ShopItem, so any of the shop classes above can be placed here.
        /// </summary>
        public ShopItem item;
        public bool isItem;
    }

    /// <summary>
    /// weapons, bulletProofs, gloves and the two payment lists are arrays that can hold several
    /// entries, while each consumable below is a single instance.
    /// </summary>
    public Weapon[] weapons;
    public BulletProof[] bulletProofs;
    public Glove[] gloves;
    public GoldenClip goldenClip;
    public GoldenBullet goldenBullet;
    public NormalGrenade normalGrenade;
    public HighGrenade highGrenade;
    public BurnGrenade burnGrenade;
    public HealthRecover healthRecover;
    public TimeFreeze timeFreeze;
    public HeadLargen headLargen;
    public ZombieAttractTarget zombieAttractTarget;
    public Payment[] payments;
    /// <summary>
    /// specialOffPayments is a second list of Payment entries, kept apart from payments.
    /// </summary>
    public Payment[] specialOffPayments;
    public FailRecommendItem[] failRecommendItems;
}
