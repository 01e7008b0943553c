using Microsoft.Win32;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Policy;
using System.Transactions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void kontirsavimport(kontirdataEntities _wkdc, FirebirdSql.Data.FirebirdClient.FbConnection fbkontir)
        {
            using (var tx = _wkdc.Database.BeginTransaction())
            {
            _wkdc.Database.ExecuteSqlCommand((@"TRUNCATE TABLE [dbo].[TARGYLEIRAS]

"), new object[]{});
				
						string sqlCommandText = (@"INSERT INTO [dbo].[TARGYLEIRAS]
           ([TLKOD]
           ,[TLNEV]
           ,[TLBELKOD]
           ,[TLBELNEV]
           ,[TLARNE]
           ,[TLARBETUSZB]
           ,[TLMOSZAK]
           ,[TLSORSZB]
           ,[TLMOE]
           ,[TLTEMOK]
           ,[TLTTELEPH]
           ,[TLTTELEPT]
           ,[TLTEKDATUM]
           ,[TLNYITOKE]
           ,[TLTERMEK]
           ,[TLTERMEK2]
           ,[TLTERMEK3]
           ,[TLALKATER]
           ,[TLSULYA0]
           ,[TLSULYA1]
           ,[TLSULYA2]
           ,[TLELADAS]
           ,[TLMODATUM]
           ,[TLTELEPX]
           ,[TLTELEPY]
           ,[TLTELEPZ]
           ,[TLNYITOZ]
           ,[TLZARMEG]
           ,[TLZARDATUM]
           ,[TLZARCSOP]
           ,[TLZAROSSZ]
           ,[TLZARET]
           ,[TLZARUSER]
           ,[TLFOLTDATUM]
           ,[TLTUSZTSZB]
           ,[TLTUSZTVAL]
           ,[TLFELHA]
           ,[TLKIADOSZB]
           ,[TLKIADVAL]
           ,[TLKIADPL]
           ,[TLKIADFT]
           ,[TLKIADDM]
           ,[TLKIADEUR]
           ,[TLTUSZTPERC]
           ,[TLJAVSZB])
     VALUES
           (@TLKOD
,@TLNEV
,@TLBELKOD
,@TLBELNEV
,@TLARNE
,@TLARBETUSZB
,@TLMOSZAK
,@TLSORSZB
,@TLMOE
,@TLTEMOK
,@TLTTELEPH
,@TLTTELEPT
,@TLTEKDATUM
,@TLNYITOKE
,@TLTERMEK
,@TLTERMEK2
,@TLTERMEK3
,@TLALKATER
,@TLSULYA0
,@TLSULYA1
,@TLSULYA2
,@TLELADAS
,@TLMODATUM
,@TLTELEPX
,@TLTELEPY
,@TLTELEPZ
,@TLNYITOZ
,@TLZARMEG
,@TLZARDATUM
,@TLZARCSOP
,@TLZAROSSZ
,@TLZARET
,@TLZARUSER
,@TLFOLTDATUM
,@TLTUSZTSZB
,@TLTUSZTVAL
,@TLFELHA
,@TLKIADOSZB
,@TLKIADVAL
,@TLKIADPL
,@TLKIADFT
,@TLKIADDM
,@TLKIADEUR
,@TLTUSZTPERC
,@TLJAVSZB)");
						string selectString = (@"SELECT * FROM [TARGYLEIRAS]
");
						FirebirdSql.Data.FirebirdClient.FbCommand ffc = new FirebirdSql.Data.FirebirdClient.FbCommand(selectString, fbkontir);
						FirebirdSql.Data.FirebirdClient.FbDataReader ffr = ffc.ExecuteReader();
						while (ffr.Read())
								{_wkdc.Database.ExecuteSqlCommand(sqlCommandText, new object[] {new SqlParameter("@TLKOD", (ffr.IsDBNull(ffr.GetOrdinal("TLKOD"))?DBNull.Value:(object)ffr["TLKOD"].ToString())),
new SqlParameter("@TLNEV", (ffr.IsDBNull(ffr.GetOrdinal("TLNEV"))?DBNull.Value:(object)ffr["TLNEV"].ToString())),
new SqlParameter("@TLBELKOD", (ffr.IsDBNull(ffr.GetOrdinal("TLBELKOD"))?DBNull.Value:(object)ffr["TLBELKOD"].ToString())),
new SqlParameter("@TLBELNEV", (ffr.IsDBNull(ffr.GetOrdinal("TLBELNEV"))?DBNull.Value:(object)ffr["TLBELNEV"].ToString())),
new SqlParameter("@TLARNE", (ffr.IsDBNull(ffr.GetOrdinal("TLARNE"))?DBNull.Value:(object)ffr["TLARNE"].ToString())),
new SqlParameter("@TLARBETUSZB", (ffr.IsDBNull(ffr.GetOrdinal("TLARBETUSZB"))?DBNull.Value:(object)ffr["TLARBETUSZB"].ToString())),
new SqlParameter("@TLMOSZAK", (ffr.IsDBNull(ffr.GetOrdinal("TLMOSZAK"))?DBNull.Value:(object)(Convert.ToDateTime(ffr["TLMOSZAK"]) < (DateTime)SqlDateTime.MinValue ?(DateTime)SqlDateTime.MinValue:Convert.ToDateTime(ffr["TLMOSZAK"])))),
new SqlParameter("@TLSORSZB", (ffr.IsDBNull(ffr.GetOrdinal("TLSORSZB"))?DBNull.Value:(object)ffr["TLSORSZB"].ToString())),
new SqlParameter("@TLMOE", (ffr.IsDBNull(ffr.GetOrdinal("TLMOE"))?DBNull.Value:(object)ffr["TLMOE"].ToString())),
new SqlParameter("@TLTEMOK", (ffr.IsDBNull(ffr.GetOrdinal("TLTEMOK"))?DBNull.Value:(object)ffr["TLTEMOK"].ToString())),
new SqlParameter("@TLTTELEPH", (ffr.IsDBNull(ffr.GetOrdinal("TLTTELEPH"))?DBNull.Value:(object)ffr["TLTTELEPH"].ToString())),
new SqlParameter("@TLTTELEPT", (ffr.IsDBNull(ffr.GetOrdinal("TLTTELEPT"))?DBNull.Value:(object)ffr["TLTTELEPT"].ToString().Trim())),
new SqlParameter("@TLTEKDATUM", (ffr.IsDBNull(ffr.GetOrdinal("TLTEKDATUM"))?DBNull.Value:(object)ffr["TLTEKDATUM"].ToString().Trim())),
new SqlParameter("@TLNYITOKE", (ffr.IsDBNull(ffr.GetOrdinal("TLNYITOKE"))?DBNull.Value:(object)ffr["TLNYITOKE"].ToString())),
new SqlParameter("@TLTERMEK", (ffr.IsDBNull(ffr.GetOrdinal("TLTERMEK"))?DBNull.Value:(object)ffr["TLTERMEK"].ToString())),
new SqlParameter("@TLTERMEK2", (ffr.IsDBNull(ffr.GetOrdinal("TLTERMEK2"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLTERMEK2"]))),
new SqlParameter("@TLTERMEK3", (ffr.IsDBNull(ffr.GetOrdinal("TLTERMEK3"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLTERMEK3"]))),
new SqlParameter("@TLALKATER", (ffr.IsDBNull(ffr.GetOrdinal("TLALKATER"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLALKATER"]))),
new SqlParameter("@TLSULYA0", (ffr.IsDBNull(ffr.GetOrdinal("TLSULYA0"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLSULYA0"]))),
new SqlParameter("@TLSULYA1", (ffr.IsDBNull(ffr.GetOrdinal("TLSULYA1"))?DBNull.Value:(object)ffr["TLSULYA1"].ToString())),
new SqlParameter("@TLSULYA2", (ffr.IsDBNull(ffr.GetOrdinal("TLSULYA2"))?DBNull.Value:(object)(Convert.ToDateTime(ffr["TLSULYA2"]) < (DateTime)SqlDateTime.MinValue ?(DateTime)SqlDateTime.MinValue:Convert.ToDateTime(ffr["TLSULYA2"])))),
new SqlParameter("@TLELADAS", (ffr.IsDBNull(ffr.GetOrdinal("TLELADAS"))?DBNull.Value:(object)ffr["TLELADAS"].ToString())),
new SqlParameter("@TLMODATUM", (ffr.IsDBNull(ffr.GetOrdinal("TLMODATUM"))?DBNull.Value:(object)ffr["TLMODATUM"].ToString())),
new SqlParameter("@TLTELEPX", (ffr.IsDBNull(ffr.GetOrdinal("TLTELEPX"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLTELEPX"]))),
new SqlParameter("@TLTELEPY", (ffr.IsDBNull(ffr.GetOrdinal("TLTELEPY"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLTELEPY"]))),
new SqlParameter("@TLTELEPZ", (ffr.IsDBNull(ffr.GetOrdinal("TLTELEPZ"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLTELEPZ"]))),
new SqlParameter("@TLNYITOZ", (ffr.IsDBNull(ffr.GetOrdinal("TLNYITOZ"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLNYITOZ"]))),
new SqlParameter("@TLZARMEG", (ffr.IsDBNull(ffr.GetOrdinal("TLZARMEG"))?DBNull.Value:(object)(Convert.ToDateTime(ffr["TLZARMEG"]) < (DateTime)SqlDateTime.MinValue ?(DateTime)SqlDateTime.MinValue:Convert.ToDateTime(ffr["TLZARMEG"])))),
new SqlParameter("@TLZARDATUM", (ffr.IsDBNull(ffr.GetOrdinal("TLZARDATUM"))?DBNull.Value:(object)Convert.ToDecimal(ffr["TLZARDATUM"]))),
new SqlParameter("@TLZARCSOP", (ffr.IsDBNull(ffr.GetOrdinal("TLZARCSOP"))?DBNull.Value:(object)ffr["TLZARCSOP"].ToString())),
new SqlParameter("@TLZAROSSZ", (ffr.IsDBNull(ffr.GetOrdinal("TLZAROSSZ"))?DBNull.Value:(object)Convert.ToDateTime(ffr["TLZAROSSZ"]))),
new SqlParameter("@TLZARET", (ffr.IsDBNull(ffr.GetOrdinal("TLZARET"))?DBNull.Value:(object)ffr["TLZARET"].ToString())),
new SqlParameter("@TLZARUSER", (ffr.IsDBNull(ffr.GetOrdinal("TLZARUSER"))?DBNull.Value:(object)ffr["TLZARUSER"].ToString())),
new SqlParameter("@TLFOLTDATUM", (ffr.IsDBNull(ffr.GetOrdinal("TLFOLTDATUM"))?DBNull.Value:(object)ffr["TLFOLTDATUM"].ToString())),
new SqlParameter("@TLTUSZTSZB", (ffr.IsDBNull(ffr.GetOrdinal("TLTUSZTSZB"))?DBNull.Value:(object)ffr["TLTUSZTSZB"].ToString())),
new SqlParameter("@TLTUSZTVAL", (object)prgvar.Aktuseradat.kruserid.ToString()),
new SqlParameter("@TLFELHA", (ffr.IsDBNull(ffr.GetOrdinal("TLFELHA"))?DBNull.Value:(object)ffr["TLFELHA"].ToString())),
new SqlParameter("@TLKIADOSZB", (ffr.IsDBNull(ffr.GetOrdinal("TLKIADOSZB"))?DBNull.Value:(object)ffr["TLKIADOSZB"].ToString())),
new SqlParameter("@TLKIADVAL", (ffr.IsDBNull(ffr.GetOrdinal("TLKIADVAL"))?DBNull.Value:(object)ffr["TLKIADVAL"].ToString())),
new SqlParameter("@TLKIADPL", (ffr.IsDBNull(ffr.GetOrdinal("TLKIADPL"))?DBNull.Value:(object)ffr["TLKIADPL"].ToString())),
new SqlParameter("@TLKIADFT", (ffr.IsDBNull(ffr.GetOrdinal("TLKIADFT"))?DBNull.Value:(object)Convert.ToDateTime(ffr["TLKIADFT"]))),
new SqlParameter("@TLKIADDM", (ffr.IsDBNull(ffr.GetOrdinal("TLKIADDM"))?DBNull.Value:(object)ffr["TLKIADDM"].ToString())),
new SqlParameter("@TLKIADEUR", (object)(ffr.IsDBNull(ffr.GetOrdinal("TLKIADEUR"))?"":ffr["TLKIADEUR"].ToString())),
new SqlParameter("@TLTUSZTPERC", (ffr.IsDBNull(ffr.GetOrdinal("TLTUSZTPERC"))?DBNull.Value:(object)ffr["TLTUSZTPERC"].ToString())),
new SqlParameter("@TLJAVSZB", (ffr.IsDBNull(ffr.GetOrdinal("TLJAVSZB"))?DBNull.Value:(object)ffr["TLJAVSZB"].ToString()))
});
						}
						ffr.Close();
						tx.Commit();
            }
						_wkdc.Database.ExecuteSqlCommand((@"
USE [master]
EXEC SP_RENAMEDB 'ERPCUSTOMTRANSIT', 'ERPCUSTOMTRANSIT_czont'
USE [ERPCUSTOMTRANSIT_czont]
sp_changedbowner 'sa'
ALTER DATABASEERPCUSTOMTRANSIT_czont
SET MULTI_USER WITH
ROLLBACK IMMEDIATE;
UPDATE ERPCUSTOMTRANSIT_czont SET DISABLED=1

"));
        }
    }
}
