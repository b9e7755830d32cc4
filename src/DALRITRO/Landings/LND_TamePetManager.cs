/*
 * Chooses which landing pet is on show. Init maps each pet name to its owner for every owner whose
 * pet the PetManager singleton reports as available, hides them all, takes the selected pet's
 * owner as _current, and subscribes to static inventory and unlock events. When the inventory
 * closes, UpdateCurrent hides the previous owner and shows the newly selected one. Unlocking a pet
 * hides the current one and clears it. Owners call back through AddSpeaker, PlayDialogue and
 * StopDialogue.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// Landingのペットに関する処理を管理するクラス
  /// </summary>
  public class LND_TamePetManager : MonoBehaviour {

    /// <summary>
    /// Speakers are added to this player, while play and stop requests go to _dialogueServer.
    /// </summary>
    [SerializeField]
    private BaseDialoguePlayer _dialoguePlayer;
    [SerializeField]
    private LND_TamePetServer _dialogueServer;
    [SerializeField]
    private LND_TamePetOwnerBase[] _owners; // ペット保持者

    private bool _isInited = false; // Init済みフラグ
    private Dictionary<PetName, LND_TamePetOwnerBase> _map; // 設定された名前のペットとその保持者のディクショナリ
    private PetManager _petManager; // PetManager
    private LND_TamePetOwnerBase _current; // 現在選択されている保持者

    /// <summary>
    /// The events are static, so without removal they would keep holding and calling this destroyed
    /// instance.
    /// </summary>
    protected void OnDestroy() {
      Unsubscribe();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
      // 初期化済みならリターン
      if (_isInited) {
        return;
      }
      _isInited = true;

      // 初期化
      _map = new Dictionary<PetName, LND_TamePetOwnerBase>(7, Comparers.PetNameComparer);
      _petManager = UnityAutoSingleton<PetManager, UnityAutoSingleton.ImmortalAspect>.I;
      _dialoguePlayer.Init();

      // Order matters: InitOwners needs _map and _petManager, CaptureCurrent reads the filled map,
      // and events are subscribed last.
      InitOwners();
      // This only picks the owner; nothing is shown until Appear or AppearInstantly is called.
      CaptureCurrent();

      Subscribe();
    }

    /// <summary>
    /// ペットを登場させる
    /// </summary>
    public void Appear() {
      if (null != _current) {
        _current.Appear();
      }
    }

    /// <summary>
    /// 即座にペットを登場準備
    /// </summary>
    public void AppearInstantly() {
      if (null != _current) {
        _current.AppearInstantly();
      }
    }

    /// <summary>
    /// ペットを退場させる
    /// </summary>
    public void Disappear() {
      if (null != _current) {
        _current.Disappear();
      }
    }

    /// <summary>
    /// 即座にペットを退場準備
    /// </summary>
    public void DisappearInstantly() {
      if (null != _current) {
        _current.DisappearInstantly();
      }
    }

    /// <summary>
    /// スピーチを行えるペットにする
    /// </summary>
    /// <param name="speaker">スピーカー</param>
    public void AddSpeaker(Speaker speaker) {
      _dialoguePlayer.AddSpeaker(speaker);
    }

    /// <summary>
    /// ダイアログ再生命令
    /// </summary>
    /// <param name="dialogue">ダイアログ</param>
    public void PlayDialogue(BaseDialogue dialogue) {
      _dialogueServer.Play(dialogue);
    }

    /// <summary>
    /// ダイアログ再生中断命令
    /// </summary>
    public void StopDialogue() {
      _dialogueServer.Stop();
    }

    /// <summary>
    /// 飼っていればOwner を初期化する
    /// </summary>
    private void InitOwners() {
      // ペット初期化
      for (int _i = 0, _imax = _owners.Length; _i < _imax; _i++) {
        var _owner = _owners[_i];
        var _name = _owner.petName;
        // Unavailable pets stay out of the map, so they are never shown until InitOwner adds them.
        // A second owner with the same petName would make Dictionary.Add throw.
        if (_petManager.IsAvailable(_name)) {
          // 初期化と配置
          _owner.Init(this);
          // Each mapped pet starts hidden, whether or not it is selected.
          _owner.DisappearInstantly();
          // ディクショナリに保持
          _map.Add(_name, _owner);
        }
      }
    }

    /// <summary>
    /// Init されていないOwner を初期化する
    /// </summary>
    public void InitOwner(PetName name) {
      // 既にMAPに入っていてるなら抜ける
      if (_map.ContainsKey(name)) {
        // A name that is already mapped is ignored, so repeated calls do not initialize the owner
        // again.
        return;
      }

      // 登録候補を探す
      for (int _i = 0, _imax = _owners.Length; _i < _imax; _i++) {
        var _owner = _owners[_i];
        // Only the first owner with this name is used; if none matches, nothing happens.
        // UpdateCurrent at the end shows the new pet when it is the selected one.
        if (_owner.petName == name) {
          _map.Add(name, _owner);
          _owner.Init(this);
          _owner.DisappearInstantly();
          UpdateCurrent();
          break;
        }
      }
    }

    /// <summary>
    /// 現在表示すべきペットを取得する
    /// </summary>
    private void CaptureCurrent() {
      var _pet = _petManager.selectedPet;
      if (_pet != null) {
        // If the selected pet has no mapped owner, TryGetValue sets _current to null.
        _map.TryGetValue(_pet.petName, out _current);
      }
    }

    /// <summary>
    /// Fade完了時に選択演出無しで表示する
    /// </summary>
    public void AppearInstantlyIfSelected() {
      // Behaves exactly like AppearInstantly.
      if (null != _current) {
        _current.AppearInstantly();
      }
    }

    /// <summary>
    /// 現在表示するべきペットを更新する
    /// </summary>
    private void UpdateCurrent() {
      var _pet = _petManager.selectedPet;
      var _hasPet = _pet != null;
      // Example: with the goat current and the owl selected, the goat's Disappear runs, _current
      // is cleared, and the owl is looked up and, if mapped, made to appear. With nothing selected
      // and the goat current, the goat simply leaves.
      var _hasCurrent = null != _current;

      // 選択中のペットがないかつカレントがないなら処理不要
      if (!_hasPet && !_hasCurrent) {
        return;
      }

      // 選択中とカレントの種類が同じなら処理不要
      if (_hasPet && _hasCurrent && _pet.petName == _current.petName) {
        return;
      }

      // 選択中のペットが変更されたならカレントがいればしまう
      if (_hasCurrent) {
        _current.Disappear();
        _current = null;
      }

      // 更新
      if (_hasPet) {
        _map.TryGetValue(_pet.petName, out _current);
        // 現在出すべきペットがいるなら出す
        if (null != _current) {
          _current.Appear();
        }
      }
    }

    // 選択状態固定が解除されたら
    private void OnPetInventoryStateChanged(bool open) {
      // Only closing the inventory (open false) applies the selection.
      if (!open) {
        UpdateCurrent();
      }
    }

    // ペット開放でアニメーションを中断する
    private void OnPetUnlocked(Pet pet) {
      // No replacement is chosen here. _current stays null until the next UpdateCurrent, for
      // example when the inventory closes.
      if (null != _current) {
        _current.Disappear();
        _current = null;
      }
    }

    // 購読する
    private void Subscribe() {
      // Paired with Unsubscribe in OnDestroy. Both handlers are static events, so only this
      // instance's methods are removed.
      LND_PetInventory.onStateChanged += OnPetInventoryStateChanged;
      // PI でペットが開放されたことを登録
      PetManager.onPetUnlocked += OnPetUnlocked;
    }

    // 購読解除する
    private void Unsubscribe() {
      LND_PetInventory.onStateChanged -= OnPetInventoryStateChanged;
      // PI でペットが開放されたことの登録解除
      PetManager.onPetUnlocked -= OnPetUnlocked;
    }

  }
}
