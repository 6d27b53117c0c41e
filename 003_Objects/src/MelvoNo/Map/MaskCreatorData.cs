/*
 * Serialized mask export settings deriving from RaldeTra: an ID counter, the MaskMesh list, the
 * export folder and layer, the layers to bake from, and pixel density, with pixelsPerUnit starting
 * at 16.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo.Map
{
	public class MaskCreatorData : RaldeTra
	{
		[ReadOnly]
		public int currentUniqueID;

		public List<MaskMesh> maskMeshes;

		[Space]
		public string exportFolderName;

		public int layerToExportTo;

		[Space]
		public LayerMask layersToBakeFrom;

		[Range(0f, 200f)]
		public double pixelsPerUnit;

		[Range(0f, 2f)]
		public int pixelsPropagation;

		// RVA: 0xA5ACB0 Offset: 0xA598B0 Length: 194
		public MaskCreatorData()
		{
			pixelsPerUnit = 16.0;
		}
	}
}
