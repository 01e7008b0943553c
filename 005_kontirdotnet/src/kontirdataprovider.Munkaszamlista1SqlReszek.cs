/*
 * Four helpers assemble text from numbered fragments returned by iAGT7PZUW. They choose which
 * fragments to append from the same Listaparams flags that Munkaszamlista1Sql reads: mkell, khkell
 * and kvkell with their tipus and nemaktiv flags, plus partnerek, teljes and the account range.
 * Munkaszamlista1SqlFrom starts from a base fragment, while Munkaszamlista1SqlWhere and
 * Munkaszamlista1SqlPartner start empty, and Munkaszamlista1SqlFokszam takes two column texts o1
 * and o2 from the caller. The list code, the current user id and the user's range values are
 * spliced in between fragments. From, Where and Fokszam end their parts with a new line, and
 * Partner does not.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        /// <summary>
        /// For each enabled element, tipus 1 appends one fragment and tipus 2 appends one of two
        /// fragments picked by the nemaktiv flag. Any other tipus value appends nothing for that
        /// element.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Munkaszamlista1SqlFrom(Listaparams par)
        {
            string sqlstr = fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(6418);
            if (par.mkell)
            {
                if (par.mtipus == 1) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(176988);
                if (par.mtipus == 2)
                {
                    if (!par.nemaktivmkell)
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177024);
                    else
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177092);
                }
            }

            if (par.khkell)
            {
                if (par.khtipus == 1) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177126);
                if (par.khtipus == 2)
                {
                    if (!par.nemaktivkhkell)
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177162);
                    else sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177230);
                }
            }

            if (par.kvkell)
            {
                if (par.kvtipus == 1) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177264);
                if (par.kvtipus == 2)
                {
                    if (!par.nemaktivkvkell)
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177300);
                    else sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177368);
                }
            }
            // Drops the last character of the text built so far. That is the end of the last
            // appended fragment, or of the base fragment when no element added anything. The
            // partner fragment and the new line come after this cut.
            sqlstr = sqlstr.Substring(0, sqlstr.Length - 1);

            // Only partnerek 1 adds a fragment in this part, and value 2 adds none here.
            if (par.partnerek == 1)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177402);
            }

            sqlstr = sqlstr + Environment.NewLine;
            return sqlstr;
        }


        /// <summary>
        /// Each enabled element adds its own block ending in a new line. The block is a lead
        /// fragment, then an extra fragment when its nemaktiv flag is not set, then either a range
        /// block for tipus 1 or a list block for tipus 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Munkaszamlista1SqlWhere(Listaparams par)
        {
            string sqlstr = string.Empty;

            if (par.mkell)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177434);
                if (!par.nemaktivmkell) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177492);
                if (par.mtipus == 1)
                {
                    // The range ends are placed between three fragments exactly as given, and the
                    // closing fragment is shared by all three elements and by Fokszam. One more
                    // fragment follows only when nemaktivmkell is not set, so that flag affects
                    // this block twice.
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177530) + par.munkszamtol + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177560) + par.munkszamig + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177602);
                    if (!par.nemaktivmkell)
                    {
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177618);
                    }
                }
                if (par.mtipus == 2)
                {
                    // The list block places listakod and the current user's kruserid, each
                    // followed by the same fragment, then appends two fixed fragments. kh and kv
                    // repeat this with their own fragments.
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177658) + par.listakod.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177708) + prgvar.Aktuseradat.kruserid.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177746);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177796);
                }
                sqlstr = sqlstr + Environment.NewLine;
            }

            // Same shape as the m block, driven by khtipus, nemaktivkhkell and the koltseghely
            // range; the kv block below follows it too.
            if (par.khkell)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177862);
                if (!par.nemaktivkhkell) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177926);
                if (par.khtipus == 1)
                {
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177964) + par.koltseghelytol + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177994) + par.koltseghelyig + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177602);
                    if (!par.nemaktivkhkell)
                    {
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178036);
                    }
                }
                if (par.khtipus == 2)
                {
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178076) + par.listakod.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178114) + prgvar.Aktuseradat.kruserid.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178152);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178202);
                }
                sqlstr = sqlstr + Environment.NewLine;
            }

            if (par.kvkell)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178272);
                if (!par.nemaktivkvkell) sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178336);
                if (par.kvtipus == 1)
                {
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178374) + par.koltsegviselotol + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178404) + par.koltsegviseloig + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177602);
                    if (!par.nemaktivkvkell)
                    {
                        sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178446);
                    }
                }
                if (par.kvtipus == 2)
                {
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178486) + par.listakod.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178524) + prgvar.Aktuseradat.kruserid.ToString() + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177696);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178562);
                    sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178612);
                }
                sqlstr = sqlstr + Environment.NewLine;
            }
            return sqlstr;
        }


        /// <summary>
        /// o1 and o2 are column texts supplied by the caller. With teljes, each one is bracketed by
        /// the account range ends between fragments. Otherwise a single fragment pair joins o1 and
        /// o2 with no range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Munkaszamlista1SqlFokszam(Listaparams par, string o1, string o2)
        {
            string sqlstr = string.Empty;

            if (par.teljes)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(172054);
                sqlstr = sqlstr + o1 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178682) + par.fokonyviszamtol + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177602) + o1 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178696) + par.fokonyviszamig + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(102996);
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178710);
                sqlstr = sqlstr + o2 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178682) + par.fokonyviszamtol + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(177602) + o2 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178696) + par.fokonyviszamig + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(102996);
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178726);
            }
            else
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(65272) + o1 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178734) + o2 + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178754);
            }
            sqlstr = sqlstr + Environment.NewLine;
            return sqlstr;
        }


        /// <summary>
        /// Returns empty text unless partnerek is 1. In that case listakod and kruserid are placed
        /// between three fragments, with no trailing new line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Munkaszamlista1SqlPartner(Listaparams par)
        {
            string sqlstr = string.Empty;

            if (par.partnerek == 1)
            {
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178768) + par.listakod.ToString();
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178808) + prgvar.Aktuseradat.kruserid.ToString();
                sqlstr = sqlstr + fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(178848);
            }
            return sqlstr;
        }
    }
}
