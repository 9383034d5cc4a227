using UnityEngine;

/// <summary>
/// 큰 토끼(RabbitFace)가 놓이는 자리. 내 토끼로 돌아올 때 (Reload) 저장된 꾸미기를 다시 입히고,
/// 방문 중 (Visit) 에는 남의 토끼를 울지 않는 기본 얼굴로 보여 준다.
/// </summary>
public class RabbitFaceSlot : MonoBehaviour {
	private static readonly AccessoryData.eType[] TYPES = {
		AccessoryData.eType.Rabbit, AccessoryData.eType.Glasses, AccessoryData.eType.Neck, AccessoryData.eType.Hat
	};

	public static RabbitFaceSlot Instance { get; private set; }

	public RabbitFace face;

	private void Awake() {
		Instance = this;
	}

	private void Start() {
		Reload();
	}

	public void Idle() {
		face.Idle();
	}

	public void Visit() {
		face.Idle();
		face.Cry = false;
	}

	public void Reload() {
		face.Idle();
		face.ClearAccessory();
		for (int i = 0; i < TYPES.Length; i++) {
			face.SetAccessory(DataManager.Accessory.GetData(TYPES[i], UserData.Current.Accessory[(int)TYPES[i]]));
		}
		face.Cry = UserData.Current.Dirty == 0.0f;
	}
}
