/*
 * Immutable value for one travel-book photo: its content, skin, car, pet, NPC and whether a bro
 * appears. Equality and hashing use all six fields, so two photos match only when every field
 * matches, and IsBetterThan ranks one photo against another through a fixed order of checks.
 */
using UnityEngine;

namespace TravelBookInternal
{
    [System.Serializable]
    public struct TravelBookPhotoData : System.IEquatable<TravelBookPhotoData>
    {
        /// <summary>
        /// Private but serialized so Unity can store them; other code reads them only through the
        /// getters below.
        /// </summary>
        [SerializeField] private TravelBook.ContentName _contentName;
        [SerializeField] private ChuSkinName _skinName;
        [SerializeField] private CarName _carName;
        [SerializeField] private PetName _petName;
        [SerializeField] private TravelBook.NPCName _npcName;
        [SerializeField] private bool _hasBro;
        
        
        
        
        public TravelBook.ContentName contentName { get { return _contentName; } }
        public ChuSkinName skinName { get { return _skinName; } }
        public CarName carName { get { return _carName; } }
        public PetName petName { get { return _petName; } }
        public TravelBook.NPCName npcName { get { return _npcName; } }
        public bool hasBro { get { return _hasBro; } }
        
        
        
        
        public TravelBookPhotoData(TravelBook.ContentName contentName, ChuSkinName skinName,
            CarName carName, PetName petName, TravelBook.NPCName npcName, bool hasBro)
        {
            _contentName = contentName;
            _skinName = skinName;
            _carName = carName;
            _petName = petName;
            _npcName = npcName;
            _hasBro = hasBro;
        }




        public static bool operator ==(TravelBookPhotoData data1, TravelBookPhotoData data2)
        {
            return data1.Equals(data2);
        }
        
        public static bool operator !=(TravelBookPhotoData data1, TravelBookPhotoData data2)
        {
            return !data1.Equals(data2);
        }
        
        public override int GetHashCode()
        {
            // unchecked lets the multiply-add chain wrap on overflow instead of throwing; each
            // field folds in as hash * 17 + field hash, starting from 7 * 17.
            return unchecked(
                (((((7 * 17 + _contentName.GetHashCode())
                    * 17 + _skinName.GetHashCode())
                    * 17 + _carName.GetHashCode())
                    * 17 + _petName.GetHashCode())
                    * 17 + _npcName.GetHashCode())
                    * 17 + _hasBro.GetHashCode());
        }
        
        public override bool Equals(object other)
        {
            // The type test guards the cast, so null or any other type gives false rather than an
            // exception.
            return other is TravelBookPhotoData && Equals((TravelBookPhotoData)other);
        }
        
        public bool Equals(TravelBookPhotoData other)
        {
            return _contentName == other._contentName
                && _skinName == other._skinName
                && _carName == other._carName
                && _petName == other._petName
                && _npcName == other._npcName
                && _hasBro == other._hasBro;
        }
        
        /// <summary>
        /// Returns true at the first check where this photo has a feature the other lacks: bro,
        /// then any pet, then a car other than Handicraft, then a skin other than chu123. Content
        /// and NPC are not compared. A check never returns false early, so both directions can be
        /// true: a photo with a bro and no pet and a photo with a pet and no bro each count as
        /// better than the other.
        /// </summary>
        public bool IsBetterThan(TravelBookPhotoData other)
        {
            if (_hasBro && !other._hasBro)
            {
                return true;
            }
            
            if (_petName != PetName.NONE && other._petName == PetName.NONE)
            {
                return true;
            }
            
            if (_carName != CarName.Handicraft && other._carName == CarName.Handicraft)
            {
                return true;
            }
            
            if (_skinName != ChuSkinName.chu123 && other._skinName == ChuSkinName.chu123)
            {
                return true;
            }

            return false;
        }
    }
}
