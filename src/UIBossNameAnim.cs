/*
 * Sets the boss-name sprite from the last path segment of the NPC's code name. Unless the language
 * is English, it also fills the label with the boss's localised name. It then replays the intro
 * animation from its start.
 */
using UnityEngine;

public class UIBossNameAnim : MonoBehaviour
{
    [SerializeField]
    private UISprite _sprName = null;

    [SerializeField]
    private UILabel _lblName = null;

    [SerializeField]
    private Animation _aniUI;

    public void StartActionBossName( NPC boss )
    {
        NPCData npcData = Singleton<DataMgr>.Inst.GetNPCData( boss.MobIndex );
        if ( npcData != null ) {
            // If the code name has no slash, LastIndexOf returns -1, the +1 makes the start 0, and
            // the whole name is used.
            _sprName.spriteName = npcData.CodeName.Substring( npcData.CodeName.LastIndexOf( "/" ) + 1 );
        }

        if ( Singleton< LocalizeMgr >.Inst.LocalizeLanguage == SystemLanguage.English ) {
            _lblName.text = string.Empty;
        } else {
            _lblName.text = Singleton<DataMgr>.Inst.GetStringNameData( boss.CharProp.GetNPCData().StringIndex );
        }
            
        _aniUI.Rewind();
        _aniUI.Play();
    }
}
