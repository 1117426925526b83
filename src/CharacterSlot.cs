//로비에 보여질 캐릭터정보
//게임전에 캐릭정보는 실제 게임을 하기위한 정보다
//Mysql에 데이터 올라가는거랑 상관없이 저장해 놓을 수 있도록함
public class CharacterSlot
{
    /// <summary>
    /// Lobby slot grouping the character data, network info and properties.
    /// </summary>
    public PCData                           Data;
    public masquerade_netmodule.CharacterInfo    Info;
    public CharacterProperty                CharProp;
}
