using System;
using System.Collections.Generic;
using Handlers;
using SettingsHandler = Handlers.SettingsHandler;
using UnityEngine;

// Token: 0x020005E1 RID: 1505
public partial class RoleInfo
{
	// Token: 0x06002401 RID: 9217
	static RoleInfo()
	{
	}

	// Token: 0x0400291C RID: 10524
	public static readonly RoleType[][] excludedRoles;

	// Token: 0x0400291D RID: 10525
	public static readonly RoleType[] ForbiddenRoles;

	// Token: 0x0400291E RID: 10526
	public static readonly Dictionary<int, RoleType[]> RolesInGameModes;

	// Token: 0x0400291F RID: 10527
	public static readonly Dictionary<EGameMode, RoleType[]> GamemodeRoles;

	// Token: 0x04002920 RID: 10528
	public static readonly RoleInfo.DuoRole[] DuoRoles;

	// Token: 0x04002921 RID: 10529
	public static readonly Dictionary<EGameMode, RoleType[]> GamemodeForbiddenRoles;

	// Token: 0x04002922 RID: 10530
	public static readonly RoleType[] ForbiddenAtDraftStart;

	// Token: 0x04002923 RID: 10531
	public static readonly RoleType[] RemoveFromDraftExcludedRolesAfterGeneration;

	// Token: 0x04002924 RID: 10532
	public static readonly Dictionary<RoleType, string[]> SpecialKeys;

	// Token: 0x04002925 RID: 10533
	public static readonly Dictionary<RoleType, List<RoleInfo.RoleReplacement>> RoleReplacements;

	// Token: 0x04002926 RID: 10534
	public static readonly Dictionary<RoleType, Color[]> SpecialRoleFrameColors;

	// Token: 0x020005E2 RID: 1506
	public partial struct DuoRole
	{
		// Token: 0x06002402 RID: 9218
		public DuoRole(RoleType _type, Type _role, bool _allowDuplicate, bool _allowAssassinateTarget = true)
		{
			// A struct constructor must assign every field before it returns. Here each field takes
			// the matching argument; allowAssassinateTarget is true when left out.
			this.type = _type;
			this.role = _role;
			this.allowDuplicate = _allowDuplicate;
			this.allowAssassinateTarget = _allowAssassinateTarget;
		}

		// Token: 0x04002927 RID: 10535
		public RoleType type;

		// Token: 0x04002928 RID: 10536
		public Type role;

		// Token: 0x04002929 RID: 10537
		public bool allowDuplicate;

		// Token: 0x0400292A RID: 10538
		public bool allowAssassinateTarget;
	}

	// Token: 0x020005E3 RID: 1507
	public struct RoleReplacement
	{
		// Token: 0x06002403 RID: 9219
		public RoleReplacement(RoleType key, SettingsHandler.MaybeToggleSettingValueHandler.MaybeState value)
		{
			// Both fields take the key and value that were passed.
			this.key = key;
			this.value = value;
		}

		// Token: 0x0400292B RID: 10539
		public RoleType key;

		// Token: 0x0400292C RID: 10540
		public SettingsHandler.MaybeToggleSettingValueHandler.MaybeState value;
	}
}
