/*
 * Turns a player's controller input into per-frame values that other scripts read through
 * TryGetInput or subscribe to as button observables. Awake picks the player number from the
 * character tag and builds key names from the key config plus that number. It then fills three
 * maps (held buttons, pressed-this-frame buttons, stick vectors) and merges them into one lookup.
 * Update writes fresh input into each entry's LockableValue every frame. LockOrUnLock forwards
 * lock or unlock requests, with the caller, to every entry that shares the target's key name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.SceneManagement;
using DG.Tweening;

using UniRx;
using UniRx.Triggers;

public class PlayerInput : MonoBehaviour {
  /// <summary>
  /// Appended to every key name as "_N", so each player reads its own axes and buttons; Awake
  /// overwrites it only for the Player1 and Player2 tags.
  /// </summary>
  public int PlayerNum;
  /// <summary>
  /// LongPress makes coop readable as a held button; any other value leaves IsCoopLongPress
  /// unregistered.
  /// </summary>
  public ButtonInputType CoopInputType;
  /// <summary>
  /// Decides whether IsLockOn is stored with the held buttons or with the pressed-this-frame
  /// buttons.
  /// </summary>
  public ButtonInputType LockOnInputType;

  // Button
  public IObservable<bool> AssassinAsObservable;
  public IObservable<bool> StripAsObservable;
  public IObservable<bool> AttackAsObservable;
  public IObservable<bool> CoopAsObservable;
  public IObservable<bool> CoopStanceLongPressAsObservable;
  public IObservable<bool> CoopStanceAsObservable;


  /// <summary>
  /// Filled from Input.GetButton, so an entry stays true while its key is held.
  /// </summary>
  Dictionary<InputEnum, InputKeyAndData<bool>> enumToInputBoolDatas;
  /// <summary>
  /// Filled from Input.GetButtonDown, so an entry is true only on the frame the key goes down.
  /// </summary>
  Dictionary<InputEnum, InputKeyAndData<bool>> enumToInputBoolDownDatas;
  Dictionary<InputEnum, InputKeyAndData<Vector3>> enumToInputVectorDatas;


  /// <summary>
  /// Union of the three maps, keyed by enum, so TryGetInput can find any entry without knowing its
  /// kind.
  /// </summary>
  Dictionary<InputEnum, KeyAndDataSuper> enumToInputDatas;

  string moveX;
  string moveY;
  string cameraX;
  string cameraY;
  string dash;
  string crouch;
  string roll;
  string jump;
  string lockOn;
  string coop;
  string attack;
  string decide;
  string cancel;
  string assassinate;
  string strip;
  string throwItem;
  string useItem;

  KeyConfig keyConfig;


  /// <summary>
  /// The order matters: PlayerNum must be set before key names are built, and the names must exist
  /// before SetDictionary copies them into entries.
  /// </summary>
  void Awake() {
    var player = GetComponent<Player>();
    keyConfig = player.scriptableObjects.keyConfig;

    switch (TagUtility.getChildTagName(player.Character.tag)) {
      case "Player1": {
          PlayerNum = 1;
          break;
        }
      case "Player2": {
          PlayerNum = 2;
          break;
        }
    }

    InputDatas.AddInputScript(this);

    setDefaultKeyConfig();
    SetDictionary();
    SetObservables();
  }


  /// <summary>
  /// Each name is the configured key plus the player suffix; for example, a DashKey of "Dash" with
  /// PlayerNum 2 gives "Dash_2".
  /// </summary>
  void setDefaultKeyConfig() {

    dash = keyConfig.DashKey + "_" + PlayerNum;
    crouch = keyConfig.CrouchKey + "_" + PlayerNum;
    roll = keyConfig.RollKey + "_" + PlayerNum;
    jump = keyConfig.JumpKey + "_" + PlayerNum;
    lockOn = keyConfig.LockOnKey + "_" + PlayerNum;
    coop = keyConfig.CoopKey + "_" + PlayerNum;
    attack = keyConfig.AttackKey + "_" + PlayerNum;
    decide = keyConfig.DecideKey + "_" + PlayerNum;
    cancel = keyConfig.CancelKey + "_" + PlayerNum;
    throwItem = keyConfig.ThrowItemKey + "_" + PlayerNum;
    useItem = keyConfig.UseItemKey + "_" + PlayerNum;
    assassinate = keyConfig.AssassinateKey + "_" + PlayerNum;
    strip = keyConfig.StripKey + "_" + PlayerNum;

    // Stick axis names come from fixed prefixes, not from the key config.
    moveX = "LStickX_" + PlayerNum;
    moveY = "LStickY_" + PlayerNum;
    cameraX = "RStickY_" + PlayerNum;
    cameraY = "RStickX_" + PlayerNum;
  }



  void SetDictionary() {
    // Each enum key goes into exactly one of the three maps, so the merge at the end meets no
    // duplicate keys.
    bool isLockButtonLongPress = LockOnInputType == ButtonInputType.LongPress;
    bool isCoopButtonLongPress = CoopInputType == ButtonInputType.LongPress;

    enumToInputBoolDatas = new Dictionary<InputEnum, InputKeyAndData<bool>>();
    enumToInputBoolDownDatas = new Dictionary<InputEnum, InputKeyAndData<bool>>();
    enumToInputVectorDatas = new Dictionary<InputEnum, InputKeyAndData<Vector3>>();

    var boolDic = enumToInputBoolDatas;
    {
      // GetButton系
      boolDic.Add(InputEnum.IsCrouch, new InputKeyAndData<bool>(crouch, new LockableValue<bool>(false)));
      boolDic.Add(InputEnum.IsDash, new InputKeyAndData<bool>(dash, new LockableValue<bool>(false)));
      boolDic.Add(InputEnum.IsUseItem, new InputKeyAndData<bool>(useItem, new LockableValue<bool>(false)));
      boolDic.Add(InputEnum.IsThrowItem, new InputKeyAndData<bool>(throwItem, new LockableValue<bool>(false)));

      // Coop always has a pressed-this-frame entry; a held entry under its own enum is added only
      // in long-press mode.
      if (isCoopButtonLongPress) {
        boolDic.Add(InputEnum.IsCoopLongPress, new InputKeyAndData<bool>(coop, new LockableValue<bool>(false)));
      }
      if (isLockButtonLongPress) {
        boolDic.Add(InputEnum.IsLockOn, new InputKeyAndData<bool>(lockOn, new LockableValue<bool>(false)));
      }
    }

    var boolDownDic = enumToInputBoolDownDatas;
    {
      // GetButtonDown系
      boolDownDic.Add(InputEnum.IsAssassinate, new InputKeyAndData<bool>(assassinate, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsAttack, new InputKeyAndData<bool>(attack, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsCancel, new InputKeyAndData<bool>(cancel, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsDecide, new InputKeyAndData<bool>(decide, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsJump, new InputKeyAndData<bool>(jump, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsRoll, new InputKeyAndData<bool>(roll, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsStrip, new InputKeyAndData<bool>(strip, new LockableValue<bool>(false)));
      boolDownDic.Add(InputEnum.IsCoop, new InputKeyAndData<bool>(coop, new LockableValue<bool>(false)));

      // The mirror of the check above, so IsLockOn ends up in exactly one map.
      if (!isLockButtonLongPress) {
        boolDownDic.Add(InputEnum.IsLockOn, new InputKeyAndData<bool>(lockOn, new LockableValue<bool>(false)));
      }
    }

    var vectorDic = enumToInputVectorDatas;
    {
      // GetAxis
      vectorDic.Add(InputEnum.CameraEulerAngle, new InputKeyAndData<Vector3>(new[] { cameraX, cameraY }, new LockableValue<Vector3>(Vector3.zero)));
      vectorDic.Add(InputEnum.MoveDirection, new InputKeyAndData<Vector3>(new[] { moveX, moveY }, new LockableValue<Vector3>(Vector3.zero)));
      vectorDic.Add(InputEnum.ChosenDirection_inUI, new InputKeyAndData<Vector3>(new[] { moveX, moveY }, new LockableValue<Vector3>(Vector3.zero)));
    }

    // Each entry is upcast so the three maps can be joined into one common map type.
    var d1 = enumToInputBoolDatas.ToDictionary(p => p.Key, p => (KeyAndDataSuper)p.Value);
    var d2 = enumToInputBoolDownDatas.ToDictionary(p => p.Key, p => (KeyAndDataSuper)p.Value);
    var d3 = enumToInputVectorDatas.ToDictionary(p => p.Key, p => (KeyAndDataSuper)p.Value);
    // Dictionaryのマージ
    enumToInputDatas =
      d1.
        Concat(d2).
        ToDictionary(p => p.Key, p => p.Value).
        Concat(d3).
        ToDictionary(p => p.Key, p => p.Value);
  }


  /// <summary>
  /// UniRx::IObservable の初期化
  /// ボタンイベント用
  /// </summary>
  void SetObservables() {
    // Emits only on frames where the pressed-this-frame value reads true. Publish().RefCount()
    // lets all subscribers share one Update subscription, which ends when the last subscriber
    // leaves.
    AssassinAsObservable = this.UpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsAssassinate)).Where(p => p).Publish().RefCount(); ;
    StripAsObservable = this.UpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsStrip)).Where(p => p).Publish().RefCount(); ;
    AttackAsObservable = this.UpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsAttack)).Where(p => p).Publish().RefCount(); ;
    CoopAsObservable = this.UpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsCoop)).Where(p => p).Publish().RefCount(); ;
    // Runs on FixedUpdate and emits on each change of the held value (press and release). It calls
    // TryGetInput for IsCoopLongPress, which throws unless CoopInputType is LongPress.
    CoopStanceLongPressAsObservable = this.FixedUpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsCoopLongPress)).DistinctUntilChanged().Publish().RefCount(); ;
    CoopStanceAsObservable = this.FixedUpdateAsObservable().Select(_ => TryGetInput<bool>(this, InputEnum.IsCoop)).Where(p => p).Publish().RefCount(); ;
  }


  void Update() {
    // 毎フレーム管理するものはここへ

    // GetButtonDown系
    foreach (var d in enumToInputBoolDownDatas.Values) {
      // Each entry gets the new value through SetValue, with this script as the caller.
      d.data.SetValue(this, Input.GetButtonDown(d.keyName));
    }

    // GetButton系
    foreach (var d in enumToInputBoolDatas.Values) {
      d.data.SetValue(this, Input.GetButton(d.keyName));
    }

    // GetAxis系
    {
      var vZeroGravity = new Vector3(Input.GetAxis(cameraX), Input.GetAxis(cameraY), 0);
      // Vertical stick input goes to Z and Y stays 0, so the vector lies on the ground plane.
      var vForMove = new Vector3(Input.GetAxis(moveX), 0, Input.GetAxis(moveY));
      // The camera axes are swapped and negated; axes of 0.5 (cameraX) and -1 (cameraY) give (1,
      // -0.5, 0).
      var flippedVZeroGravity = new Vector3(-Input.GetAxis(cameraY), -Input.GetAxis(cameraX), 0);

      var list = new[] { vZeroGravity, vForMove, flippedVZeroGravity };
      // These lookups always succeed, because SetDictionary adds all three vector entries
      // unconditionally.
      enumToInputVectorDatas.TryGetValue(InputEnum.CameraEulerAngle, out InputKeyAndData<Vector3> dataCamera);
      enumToInputVectorDatas.TryGetValue(InputEnum.MoveDirection, out InputKeyAndData<Vector3> dataMove);
      enumToInputVectorDatas.TryGetValue(InputEnum.ChosenDirection_inUI, out InputKeyAndData<Vector3> dataChosen);

      dataCamera.data.SetValue(this, list[0]);
      dataMove.data.SetValue(this, list[1]);
      dataChosen.data.SetValue(this, list[2]);
    }

  }


  /// <summary>
  /// Getter
  /// </summary>
  public T TryGetInput<T>(object callerInstance, InputEnum iEnum) {
    // T must match the entry's stored type (bool for buttons, Vector3 for vectors), or the cast
    // throws InvalidCastException.
    if (enumToInputDatas.TryGetValue(iEnum, out KeyAndDataSuper keyAndData)) {
      return ((InputKeyAndData<T>)keyAndData).data.TryGetValue(callerInstance);
    }
    // Thrown when the enum is not registered, for example IsCoopLongPress outside long-press mode.
    throw new System.NullReferenceException();
  }



  /// <summary>
  /// Setter
  /// </summary>
  /// <param name="callerInstance"> ロック元クラスのインスタンス </param>
  /// <param name="iEnum"> 対象enum </param>
  /// <param name="isLock"> ロック/解除 </param>
  /// <param name="forced"> 強制ロック/解除 </param>
  public void LockOrUnLock(object callerInstance, InputEnum iEnum, bool isLock, bool forced = false) {
    // Every entry that shares the target's key name is locked or unlocked, with the caller and the
    // forced flag passed through.
    var methods = returnLockMethods(iEnum, isLock);
    foreach (var method in methods) {
      method.Invoke(callerInstance, forced);
    }
  }

  public void LockOrUnLockAll(object callerInstance, bool isLock, bool forced = false) {
    foreach (InputEnum enumName in System.Enum.GetValues(typeof(InputEnum))) {
      // In Press mode IsCoopLongPress has no entry, and returnLockMethods would throw for it, so
      // it is skipped.
      if (CoopInputType == ButtonInputType.Press) {
        if (enumName == InputEnum.IsCoopLongPress) {
          continue;
        }
      }
      LockOrUnLock(callerInstance, enumName, isLock, forced);
    }
  }


  /// <summary>
  /// Looks in the held map, then the pressed-this-frame map, then the vector map, and uses the
  /// first one that has the enum.
  /// </summary>
  IEnumerable<System.Func<object, bool, bool>> returnLockMethods(InputEnum iEnum, bool isLock) {
    string keyName = null;

    if (enumToInputBoolDatas.ContainsKey(iEnum)) {
      enumToInputBoolDatas.TryGetValue(iEnum, out InputKeyAndData<bool> tempData);
      keyName = tempData.keyName;
      // Matching is by key name within the same map only, so IsCoopLongPress (held map) and IsCoop
      // (pressed-this-frame map) are locked separately even though both use the coop key.
      return enumToInputBoolDatas.Values.Where(p => p.keyName == keyName).Select(p => isLock ? p.data.Lock : (System.Func<object, bool, bool>)p.data.UnLock);
    }

    if (enumToInputBoolDownDatas.ContainsKey(iEnum)) {
      enumToInputBoolDownDatas.TryGetValue(iEnum, out InputKeyAndData<bool> tempData);
      keyName = tempData.keyName;
      return enumToInputBoolDownDatas.Values.Where(p => p.keyName == keyName).Select(p => isLock ? p.data.Lock : (System.Func<object, bool, bool>)p.data.UnLock);
    }

    if (enumToInputVectorDatas.ContainsKey(iEnum)) {
      enumToInputVectorDatas.TryGetValue(iEnum, out InputKeyAndData<Vector3> data);
      // Vector entries are not matched by key name; only the requested entry is affected, even
      // though MoveDirection and ChosenDirection_inUI list the same axes.
      return new System.Func<object, bool, bool>[] { isLock ? data.data.Lock : (System.Func<object, bool, bool>)data.data.UnLock };
    }
    throw new System.NullReferenceException();
  }

  void OnDestroy() {
    // Undoes the registration done in Awake.
    InputDatas.DestroyInputScript(this);
  }

}
