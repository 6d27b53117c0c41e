/*
 * Keeps two per-material amounts. One is a current balance set outright and the other is a ledger
 * built up from deltas; a material's combined balance is their sum. The public writers call Awake
 * first, so they work even before Unity has run it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Handlers.LobbyHandlers
{
	public class MaterialsHandler : MonoBehaviour
	{
		private string[] listofMaterials;

		private Dictionary<string, int> currentMaterials;

		private Dictionary<string, int> ledgerMaterials;

		private void Awake()
		{
			currentMaterials ??= new Dictionary<string, int>();
			ledgerMaterials ??= new Dictionary<string, int>();
		}

		public void SetCurrentBalance(string material, int value)
		{
			// Awake uses ??=, so calling it again keeps the existing maps and their amounts.
			Awake();
			currentMaterials[material] = value;
		}

		public int GetCombinedBalanceOfMaterial(string material)
		{
			// A current balance of 10 with a ledger of -3 gives 7; a material missing from either
			// map counts as 0 there.
			return GetBalance(currentMaterials, material) + GetLedgerBalanceOfMaterial(material);
		}

		public int GetLedgerBalanceOfMaterial(string material)
		{
			return GetBalance(ledgerMaterials, material);
		}

		public void ModifyMaterialLedger(string material, int value)
		{
			Awake();
			// Deltas add up, so a ledger of 5 changed by -2 becomes 3.
			ledgerMaterials[material] = GetLedgerBalanceOfMaterial(material) + value;
		}

		public void ClearLedger()
		{
			// Only the ledger is emptied; current balances stay. Before Awake the null map is
			// skipped.
			ledgerMaterials?.Clear();
		}

		/// <summary>The material's amount in the balance; none when it holds none.</summary>
		private static int GetBalance(Dictionary<string, int> balance, string material) =>
			balance != null && material != null && balance.TryGetValue(material, out int value) ? value : 0;

		public MaterialsHandler()
		{
		}
	}
}
