/*
 * Caches profile textures in memory by URL for the life of the singleton. IsTryDownLoad reports
 * whether a URL has an entry, Save appends an entry, and Load returns the stored texture. Each
 * lookup is a linear Find over a list that is created on first use.
 */
using System.Collections.Generic;

public class ProfileImageDetailInfo
{
    public string URL = string.Empty;
    public UnityEngine.Texture2D Texture;
}

public class UIFriendHiveSaveTexture : Singleton<UIFriendHiveSaveTexture>
{
    List<ProfileImageDetailInfo> _listProfileImage;

    public bool IsTryDownLoad(string url)
    {
        if (_listProfileImage == null)
        {
            _listProfileImage = new List<ProfileImageDetailInfo>();
        }

        ProfileImageDetailInfo found = _listProfileImage.Find((ProfileImageDetailInfo data) => { return data.URL == url; });
        if (found == null)
        {
            return false;
        }

        return true;
    }

    public void Save(string url, UnityEngine.Texture2D tex)
    {
        // A null texture is dropped, so IsTryDownLoad keeps returning false for that URL.
        if (tex == null)
        {
            return;
        }

        ProfileImageDetailInfo newProfileImage = new ProfileImageDetailInfo();
        newProfileImage.URL = url;
        newProfileImage.Texture = tex;
        if (_listProfileImage == null)
        {
            _listProfileImage = new List<ProfileImageDetailInfo>();
        }
        // There is no check for an existing URL: a second Save adds a duplicate, and Load returns
        // the first entry added.
        _listProfileImage.Add(newProfileImage);
    }

    public UnityEngine.Texture2D Load(string url)
    {
        if (_listProfileImage == null)
        {
            return null;
        }

        ProfileImageDetailInfo found = _listProfileImage.Find((ProfileImageDetailInfo data) => { return data.URL == url; });
        if (found == null)
        {
            return null;
        }

        return found.Texture;
    }
}
