/*
 * Draws room progress as a row of markers cloned from template sprites, lighting each marker up to
 * the current room.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRoomProgress : MonoBehaviour
{
    [SerializeField] UISprite _sprRoomBG;
	[SerializeField] UISprite _sprRoom;
	[SerializeField] UISprite _sprLine;

	List<GameObject> roomImageLIst = new List<GameObject>();

	public void Init(int roomTotalCount, int currRoomIndex)
	{
		NGUITools.SetActive(gameObject, roomTotalCount > 1);
		if (roomTotalCount <= 1)
			return;

		// Every call adds new clones to the list without removing old ones.
		for (int i = 0; i < roomTotalCount; i++) {
			createRoomSprite(roomTotalCount, i, _sprRoomBG.gameObject);
			roomImageLIst.Add(createRoomSprite(roomTotalCount, i, _sprRoom.gameObject));
		}
		NGUITools.SetActive(_sprRoomBG.gameObject, false);
		NGUITools.SetActive(_sprRoom.gameObject, false);

        // Markers sit 100 units apart around the center: for 3 rooms they are at -100, 0 and 100,
        // and the line is 200 wide.
        _sprLine.width = (roomTotalCount -1) * 100;
        NGUITools.SetActive(_sprLine.gameObject, roomTotalCount > 1);

		SetRoom(currRoomIndex);
	}

	GameObject createRoomSprite(int roomTotalCount, int index, GameObject go)
	{
		var cachedPos = Vector3.zero;
		var cacheGameObj = NGUITools.AddChild(gameObject, go);
		NGUITools.SetActive(cacheGameObj, true);
		cachedPos.x = index * 100 - (roomTotalCount -1) * 50;

		cacheGameObj.transform.localPosition = cachedPos;

		return cacheGameObj;
	}

	public void SetRoom(int roomIndex)
	{
		if (roomImageLIst.Count <= 1)
			return;

		for (int i = 0; i < roomImageLIst.Count; ++i) {
			// Markers up to roomIndex are shown, so index 1 lights the first two.
			NGUITools.SetActive(roomImageLIst[i], roomIndex >= i);
		}
	}
}
