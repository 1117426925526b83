/*
 * Fills a character portrait: a frame chosen from face data by badge ID, a face sprite chosen by
 * class, a name label and a background sprite. Each part is skipped when it is unassigned. The int
 * overload looks up the class from PC data and passes NONE when no data is found.
 */
using UnityEngine;

public class UICharFace : MonoBehaviour
{
    [SerializeField]
    private UISprite _sprBg = null;       // 캐릭터 등급

    [SerializeField]
    private UISprite _sprFrame = null;        // 캐릭터 등급

    [SerializeField]
    private UISprite _sprFace = null;         // 캐릭터 직업

    [SerializeField]
    private UILabel _lblName = null;      // 캐릭터 이름

    public void Init( int badgeID, CHARACTERCLASS calss, string name, string bgSpriteName = "" )
    {
        if ( _sprFrame != null ) {
            setFrameAndFace( badgeID, ref _sprFrame );
        }

        if ( _sprFace != null ) {
            setImageByCharacterClass( ref _sprFace, calss );
        }

        if ( _lblName != null ) {
            _lblName.text = name;
        }

        if ( _sprBg != null ) {
            _sprBg.spriteName = bgSpriteName;
        }
    }

    public void Init( int badgeID, int charID, string name, string bgSpriteName = "" )
    {
        CHARACTERCLASS charClass = CHARACTERCLASS.NONE;

        PCData pcData = Singleton<DataMgr>.Inst.GetPCData( charID );
        if ( pcData != null ) {
            charClass = pcData.CharacterClass;
        }

        Init( badgeID, charClass, name, bgSpriteName );
    }

    private void setFrameAndFace( int badgeID, ref UISprite img )
    {
        // The badge ID splits into a remainder mod 1000 and the thousands part, and only the
        // thousands part is used to look up face data. For example, 3012 gives classIndex 12 and
        // rarityIndex 3000. Missing face data leaves the sprite name empty.
        int classIndex = badgeID % 1000;
        int rarityIndex = badgeID - classIndex;

        FaceData faceData = Singleton<DataMgr>.Inst.GetFaceData( rarityIndex );

        img.spriteName = faceData != null ? faceData.ResourceName : string.Empty;
    }

    private void setImageByCharacterClass( ref UISprite sprImg, CHARACTERCLASS charClass )
    {
        // LAMBAST and the default case share one branch, so NONE and any unlisted class show the
        // lambast face.
        switch ( charClass ) {
            case CHARACTERCLASS.LAMBAST:
            default: sprImg.spriteName = "face_lambast"; break;
            case CHARACTERCLASS.PHAEDRA: sprImg.spriteName = "face_phaedra"; break;
            case CHARACTERCLASS.REAPER: sprImg.spriteName = "face_reaper"; break;
        }
    }

    private void OnDestroy()
    {
        _sprBg = null;
        _sprFrame = null;
        _sprFace = null;
        _lblName = null;
    }
}
