using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace kontirdotnet
{
	public partial class kontirdataprovider
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<fokonyvitorzsertek> GettAllFokonyvitorzsertek(kontirdataEntities wkdcx, Listaparams par)
		{
			kontirdataEntities wkdx = wkdcx ?? wkdc;
			string s = string.Empty;
			string s1 = string.Empty;
			switch (par.teteltipus)
			{
				case 0:
					s1 = "DBO.FN_F16";
					break;
				case 1:
					s1 = "DBO.FN_F24";
					break;
				case 2:
					s1 = "DBO.FN_F16";
					break;
				case 3:
					s1 = "DBO.FN_F32";
					break;
				case 4:
					s1 = "DBO.FN_F32";
					break;
			}
			s = string.Concat(s, "DECLARE @szamlaXml xml ", Environment.NewLine, Environment.NewLine);
			s = string.Concat(s, "DECLARE ", Environment.NewLine);
			s = string.Concat(s, "----", Environment.NewLine);
			s = string.Concat(s, "@f01 VARCHAR(30), ", Environment.NewLine);
			s = string.Concat(s, "@f03 VARCHAR(1), ", Environment.NewLine);
			s = string.Concat(s, "@f04 VARCHAR(9) ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 4))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, ", @f05 VARCHAR(8000), @f05tmp VARCHAR(8000), @f05elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f07 VARCHAR(8000), @f07tmp VARCHAR(8000), @f07elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f09 VARCHAR(8000), @f09tmp VARCHAR(8000), @f09elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f10 VARCHAR(8000), @f10tmp VARCHAR(8000), @f10elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, ", @f17 VARCHAR(8000), @f17tmp VARCHAR(8000), @f17elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f18 VARCHAR(8000), @f18tmp VARCHAR(8000), @f18elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f09 VARCHAR(8000), @f09tmp VARCHAR(8000), @f09elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f10 VARCHAR(8000), @f10tmp VARCHAR(8000), @f10elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, ", @f17 VARCHAR(8000), @f17tmp VARCHAR(8000), @f17elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f18 VARCHAR(8000), @f18tmp VARCHAR(8000), @f18elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f09 VARCHAR(8000), @f09tmp VARCHAR(8000), @f09elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f10 VARCHAR(8000), @f10tmp VARCHAR(8000), @f10elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, ", @f27 VARCHAR(17) ", Environment.NewLine);
			s = string.Concat(s, ", @f28 VARCHAR(2) ", Environment.NewLine);
			s = string.Concat(s, "@f04 VARCHAR(9) ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 4))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, ", @f31 VARCHAR(1) ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, ", @TEXT	VARCHAR(MAX), @currentDate DATE ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET DATEFORMAT YMD ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, "SET NOCOUNT ON ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET DATEFORMAT YMD ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, "SET NOCOUNT ON ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab238') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab238 ", Environment.NewLine);
			s = string.Concat(s, "CREATE TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab238 (f05 VARCHAR(40),f06 VARCHAR(32),rovnev VARCHAR(80),rovki VARCHAR(160),konyvteljesites DATE) ", Environment.NewLine);
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab237') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab237 ", Environment.NewLine);
			s = string.Concat(s, "CREATE TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab237 (f05tart varchar(32),f05 VARCHAR(40),f06 VARCHAR(32)) ", Environment.NewLine);
			s = string.Concat(s, "SET @BELSO_ID = CAST('d2b7b422-e8ab-4c07-9e7c-a3802bc89fd1' AS UNIQUEIDENTIFIER), @BELSOIDOSZAK_ID = CAST('bdf541f1-2aa3-406f-8bef-0187d34e7c88' AS UNIQUEIDENTIFIER), @DOC_ID = CAST('6761eb58-1c81-48f4-ba72-55d8421c0df4' AS UNIQUEIDENTIFIER) ", Environment.NewLine);
			s = string.Concat(s, "SET @currentDate = CONVERT(DATE, CAST(GETDATE() AS VARCHAR(8))) ", Environment.NewLine);
			s = string.Concat(s, ", @f28 VARCHAR(2) ", Environment.NewLine);
			s = string.Concat(s, "----ERTEKEK-------------------------------------------------------------------------------------------------- ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 4))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, "SET @f01 = LEFT(CONVERT(VARCHAR(4),YEAR(@datumig))+'.'+RIGHT('00'+CONVERT(VARCHAR(2),MONTH(@datumig)),2),30) ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, "----AZ ÉRTÉKEK XMLBŐL VAN ---------------------------------------------------------------------------------- ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f03 = 'M' ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, "SET @f05 = dbo.fdysjx(ISNULL(@f05,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f03 = 'M' ", Environment.NewLine);
				s = string.Concat(s, ", @f32 VARCHAR(9) ", Environment.NewLine);
				s = string.Concat(s, "SET @f05 = dbo.fdysjx(ISNULL(@f05,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, ", @f27 VARCHAR(17) ", Environment.NewLine);
			s = string.Concat(s, ", @f28 VARCHAR(2) ", Environment.NewLine);
			s = string.Concat(s, "@f04 VARCHAR(9) ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 4))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, "SET @f05tmp = dbo.fds(@f05 COLLATE DATABASE_DEFAULT,5) ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f05elejemarvan = IIF(LEFT(@f05,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f05 = IIF(@f05elejemarvan=1, LEFT(@f05,NULLIF(CHARINDEX('#',@f05tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f06 = dbo.fdysjx(ISNULL(@f06,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f06tmp = dbo.fds(@f06 COLLATE DATABASE_DEFAULT,6) ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f06elejemarvan = IIF(LEFT(@f06,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f05 = IIF(@f05elejemarvan=1, LEFT(@f05,NULLIF(CHARINDEX('#',@f05tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f06 = dbo.fdysjx(ISNULL(@f06,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f06tmp = dbo.fds(@f06 COLLATE DATABASE_DEFAULT,6) ", Environment.NewLine);
				s = string.Concat(s, ", @f06 VARCHAR(8000), @f06tmp VARCHAR(8000), @f06elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f06elejemarvan = IIF(LEFT(@f06,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f08 VARCHAR(8000), @f08tmp VARCHAR(8000), @f08elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, "SET @f05 = IIF(@f05elejemarvan=1, LEFT(@f05,NULLIF(CHARINDEX('#',@f05tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f06 = dbo.fdysjx(ISNULL(@f06,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, ", @f11 VARCHAR(8000), @f11tmp VARCHAR(8000), @f11elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab238') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab238 ", Environment.NewLine);
			s = string.Concat(s, "SET @f06 = IIF(@f06elejemarvan=1, LEFT(@f06,NULLIF(CHARINDEX('#',@f06tmp,2),0)),'') ", Environment.NewLine);
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab237') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab237 ", Environment.NewLine);
			s = string.Concat(s, "SET @f07 = dbo.fdysjx(ISNULL(@f07,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
			s = string.Concat(s, "SET @f07tmp = dbo.fds(@f07 COLLATE DATABASE_DEFAULT,7) ", Environment.NewLine);
			s = string.Concat(s, "SET @f07elejemarvan = IIF(LEFT(@f07,1) = '#',1,0) ", Environment.NewLine);
			s = string.Concat(s, ", @f28 VARCHAR(2) ", Environment.NewLine);
			s = string.Concat(s, "SET @f07 = IIF(@f07elejemarvan=1, LEFT(@f07,NULLIF(CHARINDEX('#',@f07tmp,2),0)),'') ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 4))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, "SET @f01 = LEFT(CONVERT(VARCHAR(4),YEAR(@datumig))+'.'+RIGHT('00'+CONVERT(VARCHAR(2),MONTH(@datumig)),2),30) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08 = dbo.fdysjx(ISNULL(@f08,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08tmp = dbo.fds(@f08 COLLATE DATABASE_DEFAULT,8) ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08elejemarvan = IIF(LEFT(@f08,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08 = IIF(@f08elejemarvan=1, LEFT(@f08,NULLIF(CHARINDEX('#',@f08tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f08tmp = dbo.fds(@f08 COLLATE DATABASE_DEFAULT,8) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08elejemarvan = IIF(LEFT(@f08,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f08 = IIF(@f08elejemarvan=1, LEFT(@f08,NULLIF(CHARINDEX('#',@f08tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f08tmp = dbo.fds(@f08 COLLATE DATABASE_DEFAULT,8) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, ", @f27 VARCHAR(17) ", Environment.NewLine);
			s = string.Concat(s, ", @f28 VARCHAR(2) ", Environment.NewLine);
			s = string.Concat(s, "@f04 VARCHAR(9) ", Environment.NewLine);
			if (strproc.Eleme_e(par.teteltipus, 0, 1))
			{
				s = string.Concat(s, ", @f12 VARCHAR(2) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09 = dbo.fdysjx(ISNULL(@f09,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09tmp = dbo.fds(@f09 COLLATE DATABASE_DEFAULT,9) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09elejemarvan = IIF(LEFT(@f09,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 0, 1, 2, 3))
			{
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09 = IIF(@f09elejemarvan=1, LEFT(@f09,NULLIF(CHARINDEX('#',@f09tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f10 = dbo.fdysjx(ISNULL(@f10,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09elejemarvan = IIF(LEFT(@f09,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			if (strproc.Eleme_e(par.teteltipus, 4))
			{
				s = string.Concat(s, "SET @f10tmp = dbo.fds(@f10 COLLATE DATABASE_DEFAULT,10) ", Environment.NewLine);
				s = string.Concat(s, "SET @f01 = LEFT(CONVERT(VARCHAR(4),YEAR(@datumig))+'.'+RIGHT('00'+CONVERT(VARCHAR(2),MONTH(@datumig)),2),30) ", Environment.NewLine);
				s = string.Concat(s, "SET @f10elejemarvan = IIF(LEFT(@f10,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f10 = IIF(@f10elejemarvan=1, LEFT(@f10,NULLIF(CHARINDEX('#',@f10tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, ", @f13 VARCHAR(8000), @f13tmp VARCHAR(8000), @f13elejemarvan BIT ", Environment.NewLine);
				s = string.Concat(s, ", @", s1, " VARCHAR(17) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09 = IIF(@f09elejemarvan=1, LEFT(@f09,NULLIF(CHARINDEX('#',@f09tmp,2),0)),'') ", Environment.NewLine);
				s = string.Concat(s, "SET @f10 = dbo.fdysjx(ISNULL(@f10,''),0,1,@xpath,dbo.fds(N'//KONYVELESIADATOK/KONYVELES',1),0) ", Environment.NewLine);
				s = string.Concat(s, "SET @f09elejemarvan = IIF(LEFT(@f09,1) = '#',1,0) ", Environment.NewLine);
				s = string.Concat(s, ", @f19 VARCHAR(8000), @f19tmp VARCHAR(8000), @f19elejemarvan BIT ", Environment.NewLine);
			}
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab238') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab238 ", Environment.NewLine);
			s = string.Concat(s, "SET @f11 = dbo.fdysjx(ISNULL(@f11,''),0,1,@xpath,dbo.fds(N'//KIJAROJEGYEK',1),0) ", Environment.NewLine);
			s = string.Concat(s, "IF object_id('tempdb..##tmp_eb6e0477_0062_472e_9083_f5759b7ab237') IS NOT NULL ", Environment.NewLine);
			s = string.Concat(s, "DROP TABLE ##tmp_eb6e0477_0062_472e_9083_f5759b7ab237 ", Environment.NewLine);
			s = string.Concat(s, "SET @f11tmp = dbo.fds(@f11 COLLATE DATABASE_DEFAULT,11) ", Environment.NewLine);
			s = string.Concat(s, "SET @f11elejemarvan = IIF(LEFT(@f11,1) = '#',1,0) ", Environment.NewLine);
			s = string.Concat(s, "SET @f11 = IIF(@f11elejemarvan=1, LEFT(@f11,NULLIF(CHARINDEX('#',@f11tmp,2),0)),'') ", Environment.NewLine);
			s = string.Concat(s, "SET @f12 = dbo.fds(dbo.fdysjx(ISNULL(@f12,''),0,1,@xpath,dbo.fds(N'//OSSZES',1),0) COLLATE DATABASE_DEFAULT,12) ", Environment.NewLine);

			System.Data.Entity.Infrastructure.DbRawSqlQuery<fokonyvitorzsertek> wkb = wkdx.Database.SqlQuery<fokonyvitorzsertek>(s, new object[]
			{
				new SqlParameter("idoszak_azonosito", par.idoszak_azonosito),
				new SqlParameter("datumtol", par.datumtol),
				new SqlParameter("datumig", par.datumig)
			});
			return wkb.ToList();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public fokonyvitorzsertek GetEgyFokonyvitorzsertek(List<fokonyvitorzsertek> fertekek, string f01)
		{
			fokonyvitorzsertek wkb = fertekek.Find(ha => ha.fksz == f01);
			fokonyvitorzsertek wka;
			if (wkb != null)
			{
				wka = wkb;
			}
			else
			{
				wka = new fokonyvitorzsertek()
				{
					fksz = f01,
					kov = decimal.Zero,
					tart = decimal.Zero
				};
			}
			return wka;
		}
	}
}
