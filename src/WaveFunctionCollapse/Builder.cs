/*
 * Builds a grid of sprite tiles by wave function collapse. Every slot starts with all modules
 * possible, and modules are removed until each slot holds exactly one. Build runs the steps in
 * order: it creates slots, drops modules with no supporter on an inner side, strips modules banned
 * on each grid edge, then loops, picking the least-entropy slot and removing one weighted random
 * module from it. Every removal goes onto a shared stack through KillModule, and Propagate drains
 * that stack. Each popped removal lowers the support counts of up to four neighbouring slots,
 * which can remove and queue further modules. When no undecided slot is left, the grid is drawn as
 * child sprites under the root; a slot left with no module fails the build and nothing is drawn.
 */
using System.Collections.Generic;
using System.Linq;

using SC.Math;
using DALRITRO.Utilities;

using UnityEngine;

namespace WaveFunctionCollapse {
public class Builder {
  private static readonly string kSlotName = "Slot {0}x{1}";

  /// <summary>
  /// Scales tile spacing slightly below sprite size so neighbouring tiles overlap a little; a 1x1
  /// sprite at place (3,2) lands at (2.997, 1.998).
  /// </summary>
  private static readonly float kOverlapFactor = 0.999f;

  private static readonly NeighbourType[] kAllNeighbourTypes = new NeighbourType[] {
      NeighbourType.Top,
      NeighbourType.Left,
      NeighbourType.Right,
      NeighbourType.Bottom,
    };

  /// <summary>
  /// Awaiting is the value before Run. InProgress remains if Run reaches its iteration cap, and
  /// CreateTiles only draws on Complete.
  /// </summary>
  public enum State {
    Awaiting,
    InProgress,
    Complete,
    Failed,
  }

  /// <summary>
  /// A removed module in a given slot, waiting to be propagated. predecessors carries a text trail
  /// of the removals that led here; it is copied from prev and extended in KillModule when extended
  /// logs are on.
  /// </summary>
  private struct SlotModule {
    public int slot;
    public int module;
    public string predecessors;

    public SlotModule(int slot, int module, SlotModule prev = default) {
      this.slot = slot;
      this.module = module;
      predecessors = prev.predecessors;
    }
  }

  private struct ProbableModule : IModifiableProbable {
    public int moduleIndex;

    public float probability { get; set; }

    public ProbableModule(int moduleIndex, float probability) {
      this.moduleIndex = moduleIndex;
      this.probability = probability;
    }
  }

  /// <summary>
  /// One grid cell: which modules are still possible, how many there are, the sum of their
  /// probabilities as entropy, and its own support counts per side.
  /// </summary>
  [System.Serializable]
  private class Slot {
    /// <summary>
    /// Offsets to the four neighbours, each paired with the type under which that neighbour stores
    /// support coming from this slot.
    /// </summary>
    private static readonly NeighbourDirection[] kNeighbourDirections = new NeighbourDirection[] {
        new NeighbourDirection(Vector2i.up, NeighbourType.Top),
        new NeighbourDirection(Vector2i.left, NeighbourType.Left),
        new NeighbourDirection(Vector2i.right, NeighbourType.Right),
        new NeighbourDirection(Vector2i.down, NeighbourType.Bottom),
      };
    private Builder _owner;

    private int _index;
    private Vector2i _place;

    /// <summary>
    /// A private copy of the per-side support counts. _connections[type][m] is how many
    /// still-possible modules in the slot on the side opposite type allow m as their type
    /// neighbour; a count that reaches zero removes m.
    /// </summary>
    private Connections _connections;

    /// <summary>
    /// One flag per module, true while that module is still possible here.
    /// </summary>
    private bool[] _modules;
    private int _moduleAmount;

    /// <summary>
    /// Starts at the sum of all module probabilities and loses each removed module's probability,
    /// so it is the total weight of the remaining candidates, not a Shannon entropy.
    /// </summary>
    private float _entropy;

    /// <summary>
    /// Scratch list shared by every slot and cleared before each weighted pick.
    /// </summary>
    private static List<ProbableModule> _probableModulesList;

    public bool[] modules => _modules;
    public Vector2i place => _place;

    public bool isReady => _moduleAmount == 1;
    public bool isEmpty => _moduleAmount == 0;

    /// <summary>
    /// True on any of the four grid edges; the minimum-entropy search uses it to defer edge slots.
    /// </summary>
    public bool isOnBoundary {
      get {
        Vector2i size = _owner._size;
        return _place.x == 0 || _place.y == 0 || _place.x == size.x - 1 || _place.y == size.y - 1;
      }
    }

    public float entropy => _entropy;

    /// <summary>
    /// Index of the first possible module, or -1 when none is left; once isReady holds, this is the
    /// chosen module.
    /// </summary>
    public int moduleIndex {
      get {
        bool[] modules = _modules;
        for (int i = 0, count = modules.Length; i < count; i++) {
          if (modules[i]) {
            return i;
          }
        }
        return -1;
      }
    }

    /// <summary>
    /// Collects every still-possible module with its probability and lets RandomUtility pick one by
    /// weight; returns -1 when nothing is possible.
    /// </summary>
    private int randomPossibleModuleIndex {
      get {
        _probableModulesList.ClearIfNotEmpty();
        float[] probabilities = _owner._data.probabilities;
        for (int i = 0, count = _modules.Length; i < count; i++) {
          if (_modules[i]) {
            ProbableModule module = new ProbableModule(i, probabilities[i]);
            _probableModulesList.Add(module);
          }
        }
        if (_probableModulesList.Count > 0) {
          return RandomUtility.GetItemByProbabilities(_probableModulesList).moduleIndex;
        }
        return -1;
      }
    }

    /// <summary>
    /// Every module starts possible. The Connections copy clones the count arrays, so decrements in
    /// one slot never touch another slot or the asset.
    /// </summary>
    public Slot(Builder owner, int index, float startEntropy) {
      _owner = owner;
      _index = index;
      _place = _owner.IndexToPlace(index);

      ModuleData data = _owner._data;
      int moduleCount = data.neighbours.Count;
      _modules = new bool[moduleCount];
      _modules.Populate(true);
      _connections = new Connections(data.connections);
      _moduleAmount = moduleCount;

      if (_probableModulesList == null || _probableModulesList.Count != moduleCount) {
        _probableModulesList = new List<ProbableModule>(moduleCount);
      }

      _entropy = startEntropy;
    }

    /// Remove modules that have all of the connections to the other bounce
    /// This optimization is only relevant for edge slots.
    /// I.e. corner slot cannot have bottom or left connections.
    public void RemoveDanglingModules() {
      // For each type, support comes from the slot on the opposite side. If that side is the grid
      // edge there is no such slot, so zero counts are ignored. Otherwise a zero count means no
      // module at all allows this one on that side, so it is removed.
      NeighbourType[] types = kAllNeighbourTypes;
      for (int n = 0, count = types.Length; n < count; n++) {
        NeighbourType type = types[n];
        if (IsOnBound(type.Opposite())) {
          continue;
        }
        IList<int> connectionList = _connections[type];
        for (int i = 0, length = connectionList.Count; i < length; i++) {
          if (connectionList[i] <= 0) {
            RemoveModule(i);
          }
        }
      }
    }

    /// <summary>
    /// Called on the neighbour lying in direction type from the slot that lost slotModule. Each
    /// module the lost one allowed on that side loses one supporter here; a count of 1 drops to 0,
    /// and that module is removed with slotModule as its predecessor. Counts already at 0 belong to
    /// removed modules and are skipped.
    /// </summary>
    public void RemoveConnections(SlotModule slotModule, NeighbourType type) {
      int moduleIndex = slotModule.module;
      IList<int> connections = _connections[type];
      var neighbour = _owner._data.neighbours[moduleIndex];
      var list = neighbour[type];
      for (int i = 0, count = list.Count; i < count; i++) {
        int otherModuleIndex = list[i];
        int otherModuleMod = connections[otherModuleIndex];
        if (otherModuleMod > 0) {
          otherModuleMod--;
          if (otherModuleMod == 0) {
            RemoveModule(otherModuleIndex, slotModule);
          }
          connections[otherModuleIndex] = otherModuleMod;
        }
      }
    }

    /// <summary>
    /// Does nothing for a module already removed, so each module is subtracted from entropy and
    /// queued only once.
    /// </summary>
    public void RemoveModule(int moduleIndex, SlotModule prev = default) {
      if (_modules[moduleIndex]) {
        float probability = _owner._data.probabilities[moduleIndex];
        _entropy -= probability;
        _moduleAmount--;
        _modules[moduleIndex] = false;
        NeighbourType[] types = kAllNeighbourTypes;
        for (int i = 0, length = types.Length; i < length; i++) {
          // Zeroing its own counts keeps RemoveConnections from decrementing or removing it again
          // later.
          _connections[types[i]][moduleIndex] = 0;
        }
        SlotModule slotModule = new SlotModule(_index, moduleIndex, prev);
        _owner.KillModule(slotModule);
      }
    }

    /// <summary>
    /// Removes one candidate picked by weight rather than fixing the slot to a single module. A
    /// slot with one or no module is left alone and -1 is returned.
    /// </summary>
    public int RemoveRandomModule() {
      if (_moduleAmount > 1) {
        int moduleIndex = randomPossibleModuleIndex;
        RemoveModule(moduleIndex);
        return moduleIndex;
      }
      return -1;
    }

    /// <summary>
    /// Sends this removal to each neighbour inside the grid; offsets that fall outside are skipped
    /// for edge slots.
    /// </summary>
    public void Propagate(SlotModule slotModule) {
      Vector2i size = _owner._size;
      NeighbourDirection[] neighbourDirections = kNeighbourDirections;
      for (int i = 0, count = neighbourDirections.Length; i < count; i++) {
        NeighbourDirection neighbourDirection = neighbourDirections[i];
        Vector2i pos = place + neighbourDirection.direction;
        if (pos.x < 0 || pos.y < 0 || pos.x >= size.x || pos.y >= size.y) {
          continue;
        }
        int index = _owner.PlaceToIndex(pos);
        Slot slot = _owner._slots[index];
        slot.RemoveConnections(slotModule, neighbourDirection.type);
      }
    }

    /// <summary>
    /// Whether the slot sits on the grid edge named by bound: Top is the highest y row and Bottom
    /// is row 0.
    /// </summary>
    private bool IsOnBound(NeighbourType bound) {
      switch (bound) {
        case NeighbourType.Top:
          return _place.y == _owner._size.y - 1;
        case NeighbourType.Left:
          return _place.x == 0;
        case NeighbourType.Right:
          return _place.x == _owner._size.x - 1;
        case NeighbourType.Bottom:
          return _place.y == 0;
        default:
          return false;
      }
    }
  }

  /// <summary>
  /// An edge to clear: the start cell, the step along the edge, and the side whose limited modules
  /// are removed there.
  /// </summary>
  private struct LimitationData {
    public Vector2i start;
    public Vector2i direction;
    public NeighbourType type;

    public LimitationData(Vector2i start, Vector2i direction, NeighbourType type) {
      this.start = start;
      this.direction = direction;
      this.type = type;
    }
  }

  private struct NeighbourDirection {
    public Vector2i direction;
    public NeighbourType type;

    public NeighbourDirection(Vector2i direction, NeighbourType type) {
      this.direction = direction;
      this.type = type;
    }
  }

  private Transform _root;
  private ModuleData _data;
  private Vector2i _size;
  private bool _extendedLogs;

  private State _state;

  private Slot[] _slots;
  /// <summary>
  /// Removals waiting for propagation. KillModule fills it, and Propagate drains it while pushing
  /// new removals.
  /// </summary>
  private Stack<SlotModule> _bannedModules;

  /// <summary>
  /// Largest x and y among drawn tile positions, set only by a Complete build.
  /// </summary>
  private Vector2 _endPosition;

  public Vector2 endPosition => _endPosition;
  public State state => _state;

  private static List<Slot> _sharedSlotsList;

  private int randomSlotIndex => _slots.RandomIndex();
  private Vector2i randomSlotPlace => IndexToPlace(randomSlotIndex);
  private Slot randomSlot => _slots.Random();

  /// <summary>
  /// Looks for undecided slots, those with more than one module, having the least entropy. The
  /// first pass skips edge slots; the second pass admits them only if the first found none, so
  /// interior slots settle first. Ties are collected and one is picked at random; null means every
  /// slot is decided or empty.
  /// </summary>
  private Slot slotWithMinEntropy {
    get {
      _sharedSlotsList.ClearIfNotEmpty();
      float minEntropy = float.MaxValue;
      bool[] checkBound = { false, true };
      foreach (bool checkBounds in checkBound) {
        for (int i = 0, length = _slots.Length; i < length; i++) {
          Slot slot = _slots[i];
          bool check = !checkBounds && slot.isOnBoundary;
          if (!slot.isReady && !slot.isEmpty && !check) {
            float entropy = slot.entropy;
            if (entropy < minEntropy) {
              _sharedSlotsList.ClearIfNotEmpty();
              minEntropy = entropy;
            }
            // After the reset above this is equal, so the slot that set the new minimum becomes
            // the first tie.
            if (entropy == minEntropy) {
              _sharedSlotsList.Add(slot);
            }
          }
        }
        if (_sharedSlotsList.Count > 0) {
          break;
        }
      }
      if (_sharedSlotsList.Count > 0) {
        return _sharedSlotsList.Random();
      }
      return null;
    }
  }

  public Builder(Transform root, ModuleData data, Vector2i size, bool extendedLogs = false) {
    _root = root;
    _data = data;
    _size = size;
    _extendedLogs = extendedLogs;
  }

  /// <summary>
  /// Order matters: support counts are pruned and edges limited before Run, and removals queued by
  /// RemoveDanglingModules are only propagated at the end of ApplyLimitations. Without sprite
  /// sheets no slots are made and nothing is built.
  /// </summary>
  public void Build() {
    InitSlots();
    if (_slots == null) {
      return;
    }
    RemoveDanglingModules();
    ApplyLimitations();
    Run();
    LogEntropy();
    CreateTiles();
  }

  private void Clean() {
    for (int i = _root.childCount - 1; i >= 0; i--) {
      _root.GetChild(i).gameObject.DestroyEasy();
    }
  }

  /// <summary>
  /// Draws only a Complete grid. endPosition starts at float.MinValue so the first tile sets both
  /// maxima, and old children are destroyed first.
  /// </summary>
  private void CreateTiles() {
    if (_state != State.Complete) {
      return;
    }

    _endPosition = Vector2.one * float.MinValue;

    Clean();
    for (int i = 0, length = _slots.Length; i < length; i++) {
      Slot slot = _slots[i];
      Vector2i place = slot.place;
      int moduleIndex = slot.moduleIndex;
      // A module index past the chosen sheet's sprite count gives no sprite, and that cell stays
      // empty.
      Sprite sprite = GetSprite(moduleIndex);
      if (sprite) {
        CreateTile(place, sprite);
      }
    }
  }

  private void CreateTile(Vector2i place, Sprite sprite) {
    if (sprite == null) {
      return;
    }
    // Position is sprite size times grid place per axis, shrunk by kOverlapFactor.
    Vector2 position = Dot(sprite.bounds.size * kOverlapFactor, place);
    GameObject tile = new GameObject();
    Transform tileTransform = tile.transform;
    tileTransform.SetParent(_root);
    tileTransform.localPosition = position;
    tile.AddComponent<SpriteRenderer>().sprite = sprite;

    if (_endPosition.x < position.x) {
      _endPosition.x = position.x;
    }

    if (_endPosition.y < position.y) {
      _endPosition.y = position.y;
    }
  }

  private void InitSlots() {
    SpriteSheet[] spriteSheets = _data.spriteSheets;
    if (spriteSheets.Length == 0) {
      return;
    }

    // Each slot's starting entropy is the total probability of all modules.
    float startEntropy = _data.probabilities.Sum();

    int count = _size.x * _size.y;
    _slots = new Slot[count];
    for (int i = 0; i < count; i++) {
      _slots[i] = new Slot(this, i, startEntropy);
    }
    // count * count is only the starting stack capacity, 4096 for an 8x8 grid; the stack grows
    // past it if needed.
    _bannedModules = new Stack<SlotModule>(count * count);

    _sharedSlotsList = new List<Slot>(count);
  }

  /// <summary>
  /// Walks each grid edge: the left column from (0,0) along increasing y, the bottom row from
  /// (0,0), the top row and the right column. On each cell it removes the modules whose limitation
  /// entry includes that side; for an 8x8 grid each walk visits 8 cells.
  /// </summary>
  private void ApplyLimitations() {
    LimitationData[] limitationsList = new LimitationData[] {
        new LimitationData(new Vector2i(0, 0), new Vector2i(0, 1), NeighbourType.Left),
        new LimitationData(new Vector2i(0, 0), new Vector2i(1, 0), NeighbourType.Bottom),
        new LimitationData(new Vector2i(0, _size.y - 1), new Vector2i(1, 0), NeighbourType.Top),
        new LimitationData(new Vector2i(_size.x - 1, 0), new Vector2i(0, 1), NeighbourType.Right),
      };
    // binds is indexed per module, so limitations needs an entry for every module.
    int moduleCount = _data.neighbours.Count;
    Limitations[] binds = _data.limitations;

    foreach (LimitationData limitationData in limitationsList) {
      NeighbourType limitationType = limitationData.type;
      Vector2i start = limitationData.start;
      Vector2i direction = limitationData.direction;
      while (start.x >= 0 && start.y >= 0 && start.x < _size.x && start.y < _size.y) {
        int index = PlaceToIndex(start);
        Slot slot = _slots[index];

        for (int j = 0; j < moduleCount; j++) {
          if (binds[j].types.Contains(limitationType)) {
            slot.RemoveModule(j);
          }
        }

        start += direction;
      }
    }

    // Propagates these removals together with any queued earlier by RemoveDanglingModules.
    Propagate();
  }

  private void RemoveDanglingModules() {
    Slot[] slots = _slots;
    foreach (Slot slot in slots) {
      slot.RemoveDanglingModules();
    }
  }

  /// <summary>
  /// Each step removes one candidate from the least-entropy slot, propagates, and rechecks the
  /// grid. Reaching 16385 iterations ends the loop with state still InProgress, and then no tiles
  /// are drawn. When no undecided slot is left the state becomes Complete, though CheckState can
  /// still turn it to Failed.
  /// </summary>
  private void Run() {
    _state = State.InProgress;
    int maxIterationCount = 16385;
    int iterationCount = 0;
    while (_state == State.InProgress && iterationCount < maxIterationCount) {
      iterationCount++;
      Slot slot = slotWithMinEntropy;
      if (slot != null) {
        slot.RemoveRandomModule();
      } else {
        _state = State.Complete;
      }
      Propagate();
      CheckState();
    }
  }

  /// <summary>
  /// Pops until the stack is empty, including removals pushed while earlier ones propagate.
  /// </summary>
  private void Propagate() {
    while (_bannedModules.Count > 0) {
      SlotModule slotModule = _bannedModules.Pop();
      _slots[slotModule.slot].Propagate(slotModule);
    }
  }

  /// <summary>
  /// Any slot with no module fails the build at once; otherwise the grid is complete when every
  /// slot holds exactly one module.
  /// </summary>
  private void CheckState() {
    bool hasBrokenSlot = false;
    bool isCompleted = true;
    var slots = _slots;
    for (int i = 0, length = slots.Length; i < length; i++) {
      Slot slot = slots[i];
      if (slot.isEmpty) {
        _state = State.Failed;
        return;
      }
      bool isEmpty = slot.isEmpty;
      isCompleted &= slot.isReady || isEmpty;
      hasBrokenSlot |= isEmpty;
    }
    if (isCompleted) {
      _state = State.Complete;
    }
  }

  private void LogEntropy() {
    var stringBuilder = new System.Text.StringBuilder();
    foreach (Slot slot in _slots) {
      stringBuilder.AppendFormat("{0} ", slot.entropy);
    }
  }

  /// <summary>
  /// With extended logs on, extends the trail with this slot's place and module before queuing, so
  /// the pushed copy carries the longer trail into the removals it causes.
  /// </summary>
  private void KillModule(SlotModule slotModule) {
    if (_extendedLogs) {
      Vector2 place = IndexToPlace(slotModule.slot);
      string content = string.Format("{0} -> {1}x{2}/{3}", slotModule.predecessors, place.x, place.y, slotModule.module);
      slotModule.predecessors = content;
      bool[] slotModules = _slots[slotModule.slot].modules;
      var stringBuilder = new System.Text.StringBuilder();
      for (int i = 0, length = slotModules.Length; i < length; i++) {
        if (slotModules[i]) {
          stringBuilder.AppendFormat("{0}, ", i);
        }
      }
    }
    _bannedModules.Push(slotModule);
  }

  /// <summary>
  /// Picks a sprite sheet by weight on each call, so tiles in one grid can come from different
  /// sheets; a negative index returns null.
  /// </summary>
  private Sprite GetSprite(int moduleIndex) {
    Sprite sprite = null;
    if (moduleIndex >= 0) {
      SpriteSheet[] sheets = _data.spriteSheets;
      SpriteSheet sheet = sheets.GetItemByProbabilities();
      Sprite[] sprites = sheet.sprites;
      if (moduleIndex < sprites.Length) {
        sprite = sprites[moduleIndex];
      }
    }
    return sprite;
  }

  /// <summary>
  /// Row-major: with width 8, place (3,2) is index 19, and IndexToPlace(19) gives (3,2).
  /// </summary>
  private int PlaceToIndex(Vector2i place) {
    return place.x + place.y * _size.x;
  }

  private Vector2i IndexToPlace(int index) {
    int x = index % _size.x;
    int y = index / _size.x;
    return new Vector2i(x, y);
  }

  /// <summary>
  /// Multiplies per component and returns a vector, not a scalar dot product.
  /// </summary>
  public static Vector2 Dot(Vector2 f, Vector2i i) {
    return new Vector2(f.x * i.x, f.y * i.y);
  }
}
}
