/*
 * Sets up every cavern layer with its hole and split pool sizes when the semi-singleton
 * initialises, and clears the registry of hideable holes when it is destroyed.
 */
using UnityEngine;

using Caverns;

using BitStrap;

using DALRITRO.Utilities;

public class CavernManager : UnitySemiSingleton<CavernManager> {
  #region Variables
    [SerializeField]
    int _holePoolSize = 8;

    [SerializeField]
    int _splitPoolSize = 8;
  #endregion ~ Fields
  

  #region References
    [SerializeField]
    BasePathGenerator _masterPathGenerator;

    [SerializeField]
    CavernsPreset _preset;

    [SerializeField]
    LayerArray _layers;
  #endregion ~ References


  #region Properties
    public BasePathGenerator masterPathGenerator { get { return _masterPathGenerator; }}
    public CavernsPreset preset { get { return _preset; }}

    public Layer[] layers { get { return _layers.list; }}
  #endregion ~ Properties
  

  #region Methods
    protected override void InitInternal() {
      base.InitInternal();

      // The layer pools are built before generation is switched on through
      // CavernChamber.canGenerate.
      InitLayers();

      CavernChamber.canGenerate = true;
    }

    protected override void OnDestroyInternal() {
      base.OnDestroyInternal();

      HideableHelper<CavernHole>.Clear();
    }

    void InitLayers() {
      // Inspector pool sizes below 1 are raised to 1, and every layer gets the same two sizes.
      int holePoolSize = Mathf.Max(_holePoolSize, 1);
      int splitPoolSize = Mathf.Max(_splitPoolSize, 1);

      foreach (var layer in layers) {
        layer.Init(holePoolSize, splitPoolSize);
      }
    }
  #endregion ~ Methods
}
