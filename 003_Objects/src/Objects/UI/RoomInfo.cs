/*
 * Describes rooms for room lists. RoomAdvancedInfo keeps display-ready strings plus the map room,
 * while RoomInfo is built from a Photon room listing. Its constructor reads each setting from the
 * room's custom properties, substitutes a fallback when a value is absent, and adds the room's
 * open state and player counts and a ping from PhotonNetController.
 */
using System.Linq;

using ExitGames.Client.Photon;

using Handlers.GameHandlers.PlayerHandlers;

using Photon.Pun;

using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

using UnityEngine;

namespace Objects.UI
{
    /// <summary>
    /// Advanced room information used for lists.
    /// </summary>
    [System.Serializable]
    public partial class RoomAdvancedInfo
    {
        public string id;
        public string name;
        public string map;
        public string ping;
        public string players;
        public string maxPlayers;
        public string language;
        public bool isVisible;
        public MapRoom room;
    }

   /// <summary>
   /// Small version of the room information for the lil GUIs.
   /// </summary>
   [System.Serializable]
   public partial class RoomInfo
   {
       public int c0;
    
       public string id;
       public string hostName;
    
       public int map;
       public int ping;
    
       public string players;
       public string maxPlayers;
       public string gamemode;
       
       public bool isOpen;
       public bool voiceChat;
      
       public int language;
       public int levelGate;
      
       public bool mature;
       public bool streamerMode;
       public bool chatTranslations;
    
       public HangingOutInfo hangingOutInfo;

       /// <summary>
       /// Get the room information from Photon object.
       /// </summary>
       /// <param name="r"></param>
       public RoomInfo(Photon.Realtime.RoomInfo r)
       {
           // The custom properties are copied into a new Hashtable before the lookups.
           var properties = new PhotonHashtable(r.CustomProperties);
           
           id = r.Name;

           c0 = (int)FixContent.GetPhotonValueByType(PhotonNetController.C0Byte, properties);

           // -1 marks an absent integer setting: a missing map becomes LocalDataHandler.maxMap, a
           // missing language 3 and a missing level gate 0.
           var map = FixContent.GetPhotonValueByType(PhotonNetController.mapLoadByte, properties, -1);
           this.map = ((int) map != -1) ? (int) map : LocalDataHandler.maxMap;
           
           gamemode = (string) FixContent.GetPhotonValueByType(PhotonNetController.type, properties);
           hangingOutInfo = (HangingOutInfo) FixContent.GetPhotonValueByType(PhotonNetController.hgOut, properties);

           var language = FixContent.GetPhotonValueByType(PhotonNetController.languageByte, properties, -1);
           this.language = ((int) language != -1) ? (int) language : 3;
           
           var levelGate = FixContent.GetPhotonValueByType(PhotonNetController.levelGateByte, properties, -1);
           this.levelGate = ((int)levelGate != -1) ? (int)levelGate : 0;

           var plivoCreationDate = FixContent.GetPhotonValueByType(PhotonNetController.smallPatch, properties, -1);
           // True only when the value is an int strictly between the two bounds; the -1 default,
           // or a value of another type, gives false.
           streamerMode = plivoCreationDate is > 1700697148 and < 1729987148;
           
           var mature = FixContent.GetPhotonValueByType(nameof(this.mature).FirstCharToLower(), properties, -1);
           // Without a stored value, mature is the opposite of the local family-friendly setting.
           this.mature = ((int)mature != -1) ? (int) mature == 1 : !LocalDataHandler.familyFriendlyMode;

           int parsedPing = PhotonNetController.GetPing();
           
           // Capped at 500, e.g. 730 shows as 500.
           ping = parsedPing < 500 ? parsedPing : 500;

           var voiceChat = FixContent.GetPhotonValueByType(PhotonNetController.voiceChatByte, properties, -1);
           // A missing flag falls back to the local VoiceChat setting; a stored value counts as on
           // only when it equals 1.
           this.voiceChat = ((int)voiceChat != -1) ? (int) voiceChat == 1 : LocalDataHandler.GetSetting<bool>(SettingsCalls.VoiceChat);
           
           isOpen = r.IsOpen;
           players = r.PlayerCount.ToString();
           maxPlayers = r.MaxPlayers.ToString();
           // Keys are compared as strings. Without a host-name key the host shows as "?", and a
           // non-string value becomes null.
           hostName = r.CustomProperties.Keys
               .Cast<object>()
               .Any(each => each.ToString() == PhotonNetController.hostName) 
               ? r.CustomProperties[PhotonNetController.hostName] as string : "?";
           
           var translations = FixContent.GetPhotonValueByType(PhotonNetController.translationTypeReal, properties);
           // Only the string "1" turns translations on; a missing value gives false.
           chatTranslations = (string)translations == "1";
       }
   }
}
