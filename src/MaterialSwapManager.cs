/*
 * Cross-fades a shader float between two materials: Init hashes the property name, sets the
 * materials to 1 and 0, and hands both to every swapper in the scene; Swap then tweens them to the
 * opposite values. Init must come before Swap, since the hash is otherwise unset.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class MaterialSwapManager : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;
    [SerializeField] private string _propertyName = "_DistPhase";
    [SerializeField] private Material _mat1;
    [SerializeField] private Material _mat2;
    private int _propertyHash;
    private Tween _tween1;
    private Tween _tween2;

    protected virtual BaseMaterialSwapper[] swappers => FindObjectsOfType<BaseMaterialSwapper>();
    protected virtual void OnDestroy()
    {
        SetDefaultMaterialValues();
    }

    public void Init()
    {
        CapturePropertyHash();
        SetDefaultMaterialValues();
        InitSwappers();
    }
    private void CapturePropertyHash()
    {
        _propertyHash = Shader.PropertyToID(_propertyName);
    }
    private void InitSwappers() 
    {
        BaseMaterialSwapper[] context = swappers;
        for (int i = 0, n = context.Length; i < n; i++)
        {
            context[i].Init(_mat1, _mat2);
        }
    }
    public void Swap(float delay = 0)
    {
        // Killing the earlier tween first keeps a repeated Swap from competing with it over the
        // same property.
        TweenUtility.KillSafe(_tween1);
        _tween1 = _mat1.DOFloat(0, _propertyHash, _duration).SetDelay(delay);
        TweenUtility.KillSafe(_tween2);
        // Only this tween reports completion; both share duration and delay, so they finish
        // together.
        _tween2 = _mat2.DOFloat(1, _propertyHash, _duration).SetDelay(delay).OnComplete(OnSwapComplete);
    }
    protected virtual void OnSwapComplete()
    {

    }
    protected void SetDefaultMaterialValues()
    {
        TweenUtility.KillSafe(_tween1);
        TweenUtility.KillSafe(_tween2);
        _mat1.SetFloat(_propertyHash, 1);
        _mat2.SetFloat(_propertyHash, 0);
    }
}
