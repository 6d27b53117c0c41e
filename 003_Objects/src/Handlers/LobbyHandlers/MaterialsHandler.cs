using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Handlers.LobbyHandlers
{
	/// <summary>
	/// Keeps two balances per material name: the current amount and a separate ledger of pending
	/// changes.
	/// </summary>
	public class MaterialsHandler : MonoBehaviour
	{
		private string[] listofMaterials;

		/// <summary>
		/// Keyed by material name; SetCurrentBalance writes here.
		/// </summary>
		private Dictionary<string, int> currentMaterials;

		/// <summary>
		/// Pending changes, kept apart from the current balance so ClearLedger can drop them while
		/// the current balance stays the same.
		/// </summary>
		private Dictionary<string, int> ledgerMaterials;

		private void Awake()
		{
		}

		public void SetCurrentBalance(string material, int value)
		{
		}

		/// <summary>
		/// The combined balance is meant to be the current amount plus the ledger, for example 10
		/// current and -3 pending gives 7.
		/// </summary>
		public int GetCombinedBalanceOfMaterial(string material)
		{
			return default(int);
		}

		public int GetLedgerBalanceOfMaterial(string material)
		{
			return default(int);
		}

		public void ModifyMaterialLedger(string material, int value)
		{
		}

		public void ClearLedger()
		{
		}

		public MaterialsHandler()
		{
		}
	}
}
