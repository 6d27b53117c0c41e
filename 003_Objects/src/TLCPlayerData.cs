using System;

// Token: 0x020005F3 RID: 1523
[Serializable]
public partial class TLCPlayerData
{
	// Token: 0x0600241A RID: 9242 RVA: 0x00757B50 File Offset: 0x00756750
	public TLCPlayerData(string _userId, int _teamId, int _kills, int _downs, int _revives, int _saves, int _dragged)
	{
		this.userId = _userId;
		this.teamId = _teamId;
		this.kills = _kills;
		this.downs = _downs;
		this.revives = _revives;
		this.saves = _saves;
		this.dragged = _dragged;
	}

	// Token: 0x0600241B RID: 9243 RVA: 0x00757840 File Offset: 0x00756440
	public static object[] Encode(TLCPlayerData _data)
	{
		string value = _data.userId;
		int teamId = _data.teamId;
		int kills = _data.kills;
		int downs = _data.downs;
		int revives = _data.revives;
		int saves = _data.saves;
		int dragged = _data.dragged;
		// Slot order is userId, teamId, kills, downs, revives, saves, dragged. Decode reads the
		// same indexes, so both methods must change together.
		return new object[]
		{
			value,
			teamId,
			kills,
			downs,
			revives,
			saves,
			dragged
		};
	}

	// Token: 0x0600241C RID: 9244 RVA: 0x00757550 File Offset: 0x00756150
	public static TLCPlayerData Decode(object[] _data)
	{
		// Each cast throws if the array is shorter than seven entries or a slot holds another
		// type. Integers must arrive boxed as int, not long or short.
		string userId = (string)_data[0];
		int teamId = (int)_data[1];
		int kills = (int)_data[2];
		int downs = (int)_data[3];
		int revives = (int)_data[4];
		int saves = (int)_data[5];
		int dragged = (int)_data[6];
		return new TLCPlayerData(userId, teamId, kills, downs, revives, saves, dragged);
	}

	// Token: 0x040029F4 RID: 10740
	public string userId;

	// Token: 0x040029F5 RID: 10741
	public int teamId;

	// Token: 0x040029F6 RID: 10742
	public int kills;

	// Token: 0x040029F7 RID: 10743
	public int downs;

	// Token: 0x040029F8 RID: 10744
	public int revives;

	// Token: 0x040029F9 RID: 10745
	public int saves;

	// Token: 0x040029FA RID: 10746
	public int dragged;
}
