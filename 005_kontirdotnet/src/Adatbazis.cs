/*
 * Reads and maintains user groups, users and their permission assignments through an Entity
 * Framework context of type kontirdataEntities. Some methods work on the class-level wkdc context,
 * while the list readers, UserMuv and the two permission writers create their own context from
 * ConnString. Permission lists are built from the in-memory ujogok.Jogok table and then marked
 * with the rows stored for a group or a user. The matching write methods replace those stored rows
 * inside one transaction. Insert, update and delete are chosen by a short code of 0, 1 or 2, and
 * these methods and the permission writers catch failures and return -1 or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.CompilerServices;
#pragma warning disable 1591

namespace kontirdotnet
{
	public partial class kontirdataprovider	 
	{

        #region Kruser, Jogosultság, karbantartás


		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<krusergroup> GaetAllUsergroup( )
		{
			// The empty list is replaced by the query result; groups whose ugnev is null are left
			// out, and the rest are sorted by ugnev.
			List<krusergroup>    wlist = new List<krusergroup> ();

			// Csak ignoráljuk azt a sort, amelynek  ugnev  üres
  
  wlist = wkdc.krusergroup.Where(  t =>  t.ugnev  != null  ).OrderBy(  t => t.ugnev  ).ToList(  )  ;
  

			return wlist;
  
		}   
		[MethodImpl(MethodImplOptions.NoInlining)]
		public krusergroup GaetUsergroup( int  guid )
		{
			List<krusergroup>    wlist = new List<krusergroup> ();

   wlist = wkdc.krusergroup.Where(  t =>  t.krusergroupid  == guid  ).ToList(  )  ;
  
			// FirstOrDefault yields null when no group has this id.
			return wlist.FirstOrDefault();

		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<kruser> GaetAllGroupInUser( int  grid )
		{
			List<kruser>    wlist = new List<kruser> ();
			// ToList materializes the rows before the using block disposes this private context.
			using (kontirdataEntities wkdc = new kontirdataEntities(ConnString) )
			{

   wlist = wkdc.kruser.Where(  t =>  t.krusergroupid  == grid  ).OrderBy(  t => t.krusernev  ).ToList(  )  ;
  
			}
			return wlist;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<kruser> GaetAllUser( )
		{
			List<kruser>    wlist = new List<kruser> ();
			using (kontirdataEntities wkdc = new kontirdataEntities(ConnString) )
			{

  wlist = wkdc.kruser.OrderBy(  t => t.krusernev  ).ToList(  )  ;
  
			}
			return wlist;

		}
		/// <summary>
		/// Code 0 adds adat, code 1 copies ugnev, ugprofile and ervveg onto the stored row, and
		/// code 2 calls the usergroup_torol procedure, whose "sikeres" output becomes the return
		/// value; any other code only saves pending changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int UserGroupMuv( krusergroup adat, short newormodi      )
		{
			try
			{

				short? wretval = 0;
				if ( newormodi == 0 )  //insert
				{

					wkdc.krusergroup.Add( adat ) ;
				}
				if ( newormodi == 1 )  //update
				{

  IQueryable<krusergroup> wvar = wkdc.krusergroup.Where(  t =>  t.krusergroupid  == adat.krusergroupid  );


					foreach ( krusergroup warec in  wvar  ) 
					{
						warec.ugnev = adat.ugnev;
						warec.ugprofile = adat.ugprofile;
						warec.ervveg = adat.ervveg;

					}

				}

				if ( newormodi == 2 )  //delete
				{
					var wretval_param0 = new ObjectParameter("sikeres", typeof(short));


					wkdc.usergroup_torol( adat.krusergroupid, wretval_param0 );
					wretval = Convert.ToInt16( wretval_param0.Value) ;

				}
				// The save runs for every code, so the returned id is read only after the save has
				// been applied to adat.
				wkdc.SaveChanges();
				if ( newormodi == 2 )  //delete
				{
					return   Convert.ToInt32( wretval)  ;
				}
				return adat.krusergroupid;
			}
			catch
			{
				// Any exception, including one from the procedure call or the save, is reported as
				// -1.
				return -1;
			} 

		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<UserJog> GroupJogokKiolvas( int  guid )
		{
			List<UserJog> wlist = new List<UserJog>();
			String    wsor = String.Empty;
			for( int   i = 0; i < ujogok.Jogok.GetLength(0); i++ )
			{
				wsor = ujogok.Jogok[i, 3].Trim();
				// The non-short-circuit | tests all three letters, and a row is kept if any one of
				// them appears, so a flag text of "ea" is listed and "x" is not.
				if ( ( wsor.IndexOf('e') != -1 ) | ( wsor.IndexOf('a') != -1 ) | ( wsor.IndexOf('d') != -1 ) )
				{
					UserJog wjog = new UserJog();
					wjog.jognev = ujogok.Jogok[i, 0].Trim( );
					// Columns 1 and 2 must hold numeric text; Convert.ToInt16 throws otherwise,
					// and nothing here catches it.
					wjog.jogkod = Convert.ToInt16( ujogok.Jogok[i, 1].Trim( ) ); 
					wjog.pager = Convert.ToInt16( ujogok.Jogok[i, 2].Trim( ) );
  
					wlist.Add( wjog) ;
				}
			}
			// Group id 1 gets every listed right without reading krgrjog.
			if ( guid !=  1 )   //Nem superuser, tehát be kell tölteni...
			{

  List<krgrjog> wvar2 = new List<krgrjog>();
  wvar2 = wkdc.krgrjog.Where(  t =>  t.krusergroupid  == guid  ).ToList(  )  ;
  
				foreach ( krgrjog warec2 in  wvar2  ) 
				{
					foreach ( UserJog rv in wlist )
					{

						// Rows are matched by code, so a stored code with no entry in the table is
						// ignored.
						if ( rv.jogkod == warec2.jog )
						{
							rv.van = true;
						}
					}
				}

			}
			else     //Ennek minden joga megvan
			{
				foreach ( UserJog rv in wlist )
				{
					rv.van = true;
				}
			}

			wlist = wlist.OrderBy(  t => t.jognev  ).ToList();
			return wlist;
  
		}
		/// <summary>
		/// Deletes every krgrjog row of the group, then adds one row for each entry whose van is
		/// set; both steps are saved and committed together, so a failure leaves the old rights in
		/// place.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean GroupJogokWrite( List<UserJog> jogok, int   guid )
		{
			kontirdataEntities wkdc1 = new kontirdataEntities(ConnString);
			DbContextTransaction trans = null;
			try
			{
				// The connection is opened explicitly so that the transaction and SaveChanges
				// share it; finally closes it again.
				wkdc1.Database.Connection.Open();
				trans = wkdc1.Database.BeginTransaction();
  IQueryable<krgrjog> wvar = wkdc1.krgrjog.Where(  t =>  t.krusergroupid  == guid  );


				foreach ( krgrjog warec in  wvar  ) 
				{
					wkdc1.krgrjog.Remove( warec );
				}

				foreach ( UserJog wsor in jogok )
				{
					if ( wsor.van )
					{
						krgrjog wrec = new krgrjog();
						wrec.krusergroupid = guid;
						wrec.jog = wsor.jogkod;
						wkdc1.krgrjog.Add( wrec );
					}
				}
				wkdc1.SaveChanges();
				trans.Commit();
				return true;
			}
			catch
			{
				// trans is still null when opening the connection or starting the transaction
				// failed, so there is nothing to roll back.
				if ( trans != null ) trans.Rollback( ); 
				return false;
			}
			finally
			{
				if (wkdc1.Database.Connection.State == ConnectionState.Open)
					wkdc1.Database.Connection.Close();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int UserMuv( kruser adat, short newormodi     )
		{
			try
			{

				short? wretval = 0;
				// This local context hides the wkdc field, so every change in this method is saved
				// through it.
				kontirdataEntities wkdc = new kontirdataEntities(ConnString);
				if ( newormodi == 0 )  //insert
				{
					adat.jelszo = IsNull(adat.jelszo);
					wkdc.kruser.Add( adat ) ;
				}
				if ( newormodi == 1 )  //update
				{

  IQueryable<kruser> wvar = wkdc.kruser.Where(  t =>  t.kruserid  == adat.kruserid  );


					foreach ( kruser warec in  wvar  ) 
					{

						warec.accnev = adat.accnev;
						warec.biztszint = adat.biztszint;
						warec.email = adat.email;
						warec.jelszo = IsNull(adat.jelszo);
						warec.krusergroupid = adat.krusergroupid;
						warec.krusernev = adat.krusernev;
						warec.mobilszam = adat.mobilszam;
						warec.userprofile = adat.userprofile;
						warec.ervveg = adat.ervveg;


					}

				}

				if ( newormodi == 2 )  //delete
				{
					wretval = 0;

					// The placeholders are {0} for the current database name, {1} for the column
					// and {2} for the excluded table, giving every other table in the catalog that
					// has a kruserid column.
					String SqlString = @" SELECT TABLE_NAME " +
"                      FROM INFORMATION_SCHEMA.COLUMNS " +
"                     WHERE COLUMN_NAME = '{1}' " +
"                       AND TABLE_NAME <> '{2}' " +
"                       AND TABLE_CATALOG = '{0}' "    ;

					//Ez egy rögzített ellenőrzés, mely annyit csinál, hogy végig megy
					//a Kruserid tagú rekordokon, megnézi, hogy vannak-e olyan rekordok, amelyekben az 
					//azonosító megtalálható. Ha van akkor nem törölheti az adott kruser rekordot...

					int Darab = 0;
					foreach ( String TableName  in wkdc.Database.SqlQuery<String>( String.Format( SqlString, wkdc.Database.Connection.Database, "kruserid", "kruser" ) ) )
					{
						// The matching rows are summed per table; for example, 2 rows in one table
						// and 0 in another give Darab = 2, so the user is kept and 0 is returned.
						foreach ( int i  in wkdc.Database.SqlQuery<int>(
							@" SELECT count(*) " +
							"        FROM " + TableName +
							"       WHERE kruserid = " + adat.kruserid.ToString() ) )
						{
							Darab = Darab + i;
						}

					}

					if ( Darab == 0 )
					{

  IQueryable<kruser> wvar = wkdc.kruser.Where(  t =>  t.kruserid  == adat.kruserid  );


						foreach ( kruser warec in  wvar  ) 
						{
							wkdc.kruser.Remove( warec );
						}
						// The delete path returns 1 only when no referencing rows were found.
						wretval = 1;
					}
				}

				wkdc.SaveChanges();
				if ( newormodi == 2 )  //delete
				{
					return   Convert.ToInt32( wretval)  ;
				}
				return adat.kruserid;
			}
			catch
			{
				return -1;
			} 

		}
		/// <summary>
		/// Works like GroupJogokKiolvas, but it reads kruserjog and also carries each stored
		/// right's start and end dates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<UserJog> UserJogokKiolvas( int  uid )
		{
			List<UserJog> wlist = new List<UserJog>();
			String    wsor = String.Empty;
			
				for( int   i = 0; i < ujogok.Jogok.GetLength(0); i++ )
				{
					wsor = ujogok.Jogok[i, 3].Trim();
					if ( ( wsor.IndexOf('e') != -1 ) | ( wsor.IndexOf('a') != -1 ) | ( wsor.IndexOf('d') != -1 ) )
					{
						UserJog wjog = new UserJog();
						wjog.jognev = ujogok.Jogok[i, 0].Trim( );
						wjog.jogkod = Convert.ToInt16( ujogok.Jogok[i, 1].Trim( ) ); 
						wjog.pager = Convert.ToInt16( ujogok.Jogok[i, 2].Trim( ) );
  
						wlist.Add( wjog) ;
					}
				}
			if ( uid !=  1 )   //Nem superuser, tehát be kell tölteni...
			{

  List<kruserjog> wvar2 = new List<kruserjog>();
  wvar2 = wkdc.kruserjog.Where(  t =>  t.kruserid  == uid  ).ToList(  )  ;
  
				foreach ( kruserjog warec2 in  wvar2  ) 
				{
					foreach ( UserJog rv in wlist )
					{
				
						if ( rv.jogkod == warec2.jog )
						{
							rv.van = true;
						
							rv.ervkezd = warec2.ervkezd;
							// A missing end date converts to DateTime.MinValue, which JogokWrite
							// treats as not set.
							rv.ervveg = Convert.ToDateTime(warec2.ervveg);
                        }
					}
				}
                foreach (UserJog wrec in wlist)
                {
                    // Rights without a start date get today's date; formatting it as "yyyy.MM.dd"
                    // and parsing it back drops the time of day.
                    if (wrec.ervkezd == DateTime.MinValue)
                    {
					    wrec.ervkezd = Convert.ToDateTime(DateTime.Now.ToString("yyyy.MM.dd"));
				    } 
                }

			}
			else     //Ennek minden joga megvan
			{
				foreach ( UserJog rv in wlist )
				{
					rv.van = true;
				}
			}
			wlist = wlist.OrderBy(  t => t.jognev  ).ToList();
			return wlist;
  
		}
		/// <summary>
		/// Mirrors GroupJogokWrite for kruserjog rows; start and end dates equal to
		/// DateTime.MinValue are left unset on the new row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean JogokWrite( List<UserJog> jogok, int   uid )
		{
			kontirdataEntities wkdc1 = new kontirdataEntities(ConnString);
			DbContextTransaction trans = null;
			try
			{
				wkdc1.Database.Connection.Open();
				trans = wkdc1.Database.BeginTransaction();
  IQueryable<kruserjog> wvar = wkdc1.kruserjog.Where(  t =>  t.kruserid  == uid  );


				foreach ( kruserjog warec in  wvar  ) 
				{
					wkdc1.kruserjog.Remove( warec );
				}
			

				foreach ( UserJog wsor in jogok )
				{
					if ( wsor.van )
					{
						
						kruserjog wrec = new kruserjog();
						wrec.kruserid = uid;
						wrec.jog = wsor.jogkod;
						if ( wsor.ervkezd != DateTime.MinValue )
							wrec.ervkezd = wsor.ervkezd;
						if ( wsor.ervveg != DateTime.MinValue )
							wrec.ervveg = wsor.ervveg;
						wkdc1.kruserjog.Add( wrec );
					}
				}
				wkdc1.SaveChanges();
				trans.Commit();
				return true;
			}
			catch
			{
				if ( trans != null ) trans.Rollback( ); 
				return false;
			}
			finally
			{
				if (wkdc1.Database.Connection.State == ConnectionState.Open)
					wkdc1.Database.Connection.Close();
			}
		}
		/// <summary>
		/// Delegates the check and the change to the passwordmodi procedure and returns true only
		/// when its "sikeres" output is 1; exceptions are not caught here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean PasswordModi( int uid, String passwold, String passwnew)
		{

			short wretval = 0;
			var wretval_param0 = new ObjectParameter("sikeres", typeof(short));


			wkdc.passwordmodi( uid, passwold,  IsNull(passwnew), wretval_param0 );
			wretval = Convert.ToInt16( wretval_param0.Value ) ;

			return wretval==1;
  
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public String UserParamKiolvas( kontirdataEntities _wkdc,  int uid    )
		{
			try
			{
				//Ki van paraméterezve?
				kontirdataEntities wkdc = _wkdc ?? this.wkdc;
				// The same fixed default is returned when the user is missing, the profile is null
				// or empty, or the query throws.
				string  wretval = "00000000-0000-0000-0000-000000000000";

				List<kruser>    wlist = new List<kruser> ();

				wlist  = wkdc.kruser.Where(  t => t.kruserid  == uid ).ToList();

				if ( wlist.Count() > 0 )
					wretval  = wlist[0].userprofile;
				if (String.IsNullOrEmpty(wretval))
					wretval = "00000000-0000-0000-0000-000000000000";
				return wretval;
			}
			catch
			{
				return "00000000-0000-0000-0000-000000000000";
			}
		}

      	[MethodImpl(MethodImplOptions.NoInlining)]
		public String UserParamModi( int uid, String param)
		{
  // Every row with this id gets the new profile, and the value is then read back through the same
  // context, so the caller receives what was saved, or the default when no user matched.
  IQueryable<kruser> wvar = wkdc.kruser.Where(  t =>  t.kruserid  == uid  );


			foreach (kruser warec in  wvar ) 
			{
				warec.userprofile = param;
			}
			wkdc.SaveChanges();
			return UserParamKiolvas(wkdc, uid);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Boolean UserbiztkodModi(int uid )
		{
			try
			{
				return true;
			}
			catch
			{
				return false;
			}
		}
		 #endregion

	}
}
