/*
 * Steps an image through a sprite sequence, one sprite per call, activating the object when shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Shops
{
    public class KCS_LoadIndicator : MonoBehaviour
    {
        int _currentIndex;

        [SerializeField] Image _image;
        [SerializeField] Sprite[] _lights;

        public void FireNextLight()
        {
            // After the last sprite, calls do nothing and it stays shown.
            if (_currentIndex >= _lights.Length)
                return;
            
            gameObject.SetActive(true);
            _image.sprite = _lights[_currentIndex++];
        }
    }
}
