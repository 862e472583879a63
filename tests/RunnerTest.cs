/*
 * Base for the runner-driven tests. Each constructor call points PARTCATALOG_DB at a new temporary
 * file and seeds it, while one runner object is created on first use and kept for later tests. Run
 * sends commands in order and returns only the last one's output; Value and Number read single
 * results back from the database.
 */
using System;
using System.IO;
using System.Linq;
using Welririx.Core.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Inventory.PartCatalogApplet.Tests
{
	/// <summary>
	/// Each test runs the module through the runner, on a fresh database holding these rows.
	/// </summary>
	public abstract class RunnerTest
	{
		/// <summary>
		/// Ends in a space; tests append the part key, so VIEWER + "5" opens KIT-1.
		/// </summary>
		protected const string VIEWER = "open Welririx.Inventory.PartCatalogApplet.CatalogInfoViewerApplet ";
		protected const string WIZARD = "open Welririx.Inventory.PartCatalogApplet.CatalogApplet";

		/// <summary>
		/// The tests rely on keys in insert order: parts BOLT-1 1, NUT-1 2, WASH-1 3, OLD-1 4
		/// (deleted), KIT-1 5, LOT-1 6, PIN-1 7. Locations are 1 to 5 as listed, with 3 and 4
		/// blank-named. Stock records are 1 for BOLT-1 in MAIN at A-01, 2 for KIT-1 in YARD at
		/// Y-01, and 3 for LOT-1 in YARD at a blank location.
		/// </summary>
		private const string SEED = @"
INSERT INTO PRTCAT (PRTNUM, DESCR, CLASSCODE, ISKIT, ISLOT, ISSERIAL, ISDELETED) VALUES
 ('BOLT-1', 'Hex bolt', 'HW', 0, 0, 0, 0), ('NUT-1', 'Hex nut', 'HW', 0, 0, 0, 0), ('WASH-1', 'Washer', 'HW', 0, 0, 0, 0),
 ('OLD-1', 'Old bolt', 'HW', 0, 0, 0, 1), ('KIT-1', 'Brake kit', 'KT', 1, 0, 0, 0), ('LOT-1', 'Lot part', 'HW', 0, 1, 1, 0), ('PIN-1', 'Pin', NULL, 0, 0, 0, 0);
UPDATE PRTCAT SET COMMENTS = 'Keep dry' WHERE PRTKEY = 5;
INSERT INTO STOCKAREA (STKAREAKEY, STKAREA, LOCREQ, MULTALLOW, ADMINEMP) VALUES (2, 'MAIN', 1, 0, 'E100'), (3, 'YARD', 0, 1, '');
INSERT INTO STOCKLOCATION (STKAREAKEY, STKLOC) VALUES (2, 'A-01'), (2, 'A-02'), (2, ''), (3, ''), (3, 'Y-01');
INSERT INTO STOCKINFO (PRTKEY, STKAREAKEY, STKLOCKEY, PRIMLOC, QTYONHAND, REORDLVL, CANORDER) VALUES (1, 2, 1, 1, 5, 4, 1), (5, 3, 5, 1, 0, 0, 0), (6, 3, 4, 1, 0, 0, 0);
INSERT INTO PRTLOT (PRTKEY, LOTNUM, SERIALNUM) VALUES (1, 'L1', NULL), (6, 'L7', 'S100'), (6, 'L8', 'S101');
INSERT INTO LOCPRTLOT (STKINFOKEY, PRTLOTKEY, QTY) VALUES (1, 1, 5), (3, 2, 0), (3, 3, 0);
INSERT INTO ASSETTYPE (ASSETTYPE, DESCR, COMPMONIKER, UNITTYPEMONIKER, ISSYSTEM) VALUES
 (10, 'Vehicle', 'Welririx.AssetManagement.Vehicle', 'Welririx.AssetManagement.VehicleUnitType', 1),
 (200, 'Sign', 'Welririx.AssetManagement.AgencyDefined.Sign', 'Welririx.AssetManagement.AgencyDefined.SignUnitType', 0),
 (300, 'Bench', 'Welririx.AssetManagement.AgencyDefined.Bench', '', 0);
INSERT INTO ASSETTYPEATTR VALUES (200, 'AssocParts');
INSERT INTO UNITTYPE (ASSETTYPE, CODE, DESCR) VALUES (10, 'TRUCK', 'Truck'), (10, 'VAN', 'Van'), (200, 'STOP', 'Stop sign');
INSERT INTO ASSET (ASSETTYPE, UNITID, DESCR, UNITTYPE, EXPDATE) VALUES
 (10, 'T-1', 'Dump truck', 'TRUCK', NULL), (200, 'S-1', 'Stop sign', 'STOP', NULL), (300, 'B-1', 'Park bench', '', NULL), (10, 'T-0', 'Old truck', 'TRUCK', '2000-01-01');
INSERT INTO ASSOCPART (ASSETKEY, PRTKEY, QUANTITY, DESCR) VALUES (1, 5, 1, 'brakes');
INSERT INTO KITPART (PRTKEY, KITPRTKEY, QUANTITY) VALUES (5, 2, 2), (1, 3, 1);
INSERT INTO PRTSUB (PRTKEY, SUBPRTKEY) VALUES (5, 3), (1, 5);
INSERT INTO PRTTRNV (PRTKEY, HISTKEY, RESRVEMP, TRNQTY, QTYISS, QTYRET) VALUES (5, 12, 'E2', 5, 1, 1), (5, 11, 'E1', 3, 3, 0), (5, 10, 'E2', 4, 0, 0), (1, 9, 'E1', 9, 0, 0);";

		/// <summary>
		/// Static, so every test shares it; together with the process-wide environment variable,
		/// this is why test parallelization is turned off.
		/// </summary>
		private static Runner.Runner s_Runner;

		protected RunnerTest()
		{
			// A Guid in the name keeps each test's file apart from those of earlier tests.
			Environment.SetEnvironmentVariable("PARTCATALOG_DB", Path.Combine(Path.GetTempPath(), "partcatalog-test-" + Guid.NewGuid().ToString("N") + ".db"));
			Database.Execute(SEED);
			s_Runner = s_Runner ?? new Runner.Runner();
		}

		/// <summary>
		/// Runs the commands; what the last printed.
		/// </summary>
		protected static string Run(params string[] commands)
		{
			// Every command runs in order; the outputs before the last are dropped.
			return commands.Select(c => s_Runner.Execute(c)).ToList().Last();
		}

		protected static object Value(string sql)
		{
			// The first column of the first row, or null when the query returns no rows.
			return Database.Query(sql, new object[0]).Select(r => r.Values.Cast<object>().First()).FirstOrDefault();
		}

		protected static double Number(string sql)
		{
			return Convert.ToDouble(Value(sql));
		}
	}
}
