/*
 * Copies a company's data from a Firebird database into the Entity Framework context in a fixed
 * sequence, alongside a set of small private holder classes. kk.csj runs with a BackgroundWorker
 * and calls eighteen import methods of the provider in csi.csh, each with the same context
 * csi._wkdc and the same FbConnection fbkontir. It reports progress before each step. The first
 * exception stops the sequence and is stored in progressenbelulihiba and errr, where it stays for
 * reading after csj returns. The other classes only carry values; mo and mq alone have behaviour,
 * a match on idoszak_azonosito.
 */
using System;
using System.Data.Entity;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using System.Data.SqlClient;
using System.Data.SqlTypes;
using FirebirdSql.Data.FirebirdClient;

namespace kontirdotnet
{
    public partial class kontirdataprovider
    {
        private sealed partial class kk
        {
            /// <summary>
            /// Supplies both the provider whose import methods run and the context they all write
            /// into. It must be set before csj runs; if it is null, the first import call throws
            /// and lands in the catch.
            /// </summary>
            public kontirdataprovider.kj csi;
            /// <summary>
            /// This connection is passed unchanged to every import step; csj neither opens nor
            /// closes it.
            /// </summary>
            public FbConnection fbkontir;
            /// <summary>
            /// Running step counter. Each progress message shows jx, and one is added after each
            /// completed step. Starting from 0, the messages show 0 through 17 and jx ends at 18;
            /// after a failure it equals the start plus the number of steps that finished.
            /// </summary>
            public int jx;
            /// <summary>
            /// Set only by the catch and otherwise left as it was, so this flag is the sole sign of
            /// failure, because csj does not rethrow.
            /// </summary>
            public bool progressenbelulihiba;
            /// <summary>
            /// Holds the exception message, a newline, then the inner exception's text, which is
            /// empty when there is none.
            /// </summary>
            public string errr;
            /// <summary>
            /// Runs the steps strictly one after another. Before each step, Report gets the current
            /// jx as the only argument for the text returned for that step's fixed number.
            /// </summary>
            internal void csj(BackgroundWorker bw)
            {
                try
                {
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336366), new object[] { jx });
                    // The order is fixed, and a failing step ends the run, so a later step such as
                    // idoszakimport runs only after every earlier one has returned.
                    csi.csh.krcegimport(this.csi._wkdc, fbkontir);
                    int num;
                    // This assignment is the same as jx++. The counter moves only after the step
                    // has returned, so it never counts a failed step.
                    jx = (num = jx) + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336438), new object[] { jx });
                    csi.csh.felbonttipimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336514), new object[] { jx });
                    csi.csh.afatipimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336570), new object[] { jx });
                    csi.csh.Partnerimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336634), new object[] { jx });
                    csi.csh.Szamlatukorimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336706), new object[] { jx });
                    csi.csh.akkpbimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336778), new object[] { jx });
                    csi.csh.arfolyamimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336844), new object[] { jx });
                    csi.csh.atvezetesimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336912), new object[] { jx });
                    csi.csh.bankimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(336970), new object[] { jx });
                    csi.csh.bizonylatimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337038), new object[] { jx });
                    csi.csh.devizatipimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337100), new object[] { jx });
                    csi.csh.kapcsfimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337162), new object[] { jx });
                    csi.csh.kkamatimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337242), new object[] { jx });
                    csi.csh.kontirsavimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337306), new object[] { jx });
                    csi.csh.felbontas_kontimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337374), new object[] { jx });
                    csi.csh.eszkozimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337436), new object[] { jx });
                    csi.csh.apeh_iasimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    ProgressDialog.ProgressDialog.Report(bw, fSxStKlmqHyEdGRUYu.m4bpguG5abU260W8Ln.iAGT7PZUW(337510), new object[] { jx });
                    csi.csh.idoszakimport(this.csi._wkdc, fbkontir);
                    num = jx;
                    jx = num + 1;
                    return;
                }
                catch (Exception ex)
                {
                    // The worker sees csj return normally either way. Only these two fields record
                    // that a step threw, and the steps after it are not run.
                    progressenbelulihiba = true;
                    errr = ex.Message + Environment.NewLine + ex.InnerException;
                }
            }
        }

        /// <summary>
        /// Pairs the provider with one context. csj hands every import the same _wkdc, so all steps
        /// share its change tracking.
        /// </summary>
        private sealed class kj
        {
            public kontirdataprovider csh;
            public kontirdataEntities _wkdc;
        }

        /// <summary>
        /// kl, km, ly, lz, mr, mt to my and nb each hold a single int kulcs and nothing else.
        /// </summary>
        private sealed class kl
        {
            public int kulcs;
        }

        private sealed class km
        {
            public int kulcs;
        }

        /// <summary>
        /// kn and ko each carry one apeh_ias.
        /// </summary>
        private sealed class kn
        {
            public apeh_ias adat;
        }

        private sealed class ko
        {
            public apeh_ias adat;
        }

        /// <summary>
        /// A date range pair with no logic of its own.
        /// </summary>
        private sealed class kp
        {
            public DateTime datumtol;
            public DateTime datumig;
        }

        /// <summary>
        /// Holds an int id with konyvtip, fiok and fsz. kt carries the same four fields plus the
        /// context wkdcx, and la keeps the three without the id.
        /// </summary>
        private sealed class kq
        {
            public int iid;
            public short konyvtip;
            public short fiok;
            public string fsz;
        }

        /// <summary>
        /// Carries only a context, wkdcx.
        /// </summary>
        private sealed class kr
        {
            public kontirdataEntities wkdcx;
        }

        private sealed class ks
        {
            public bizonylatdisplay nadat;
        }

        private sealed class kt
        {
            public kontirdataEntities wkdcx;
            public int iid;
            public short konyvtip;
            public short fiok;
            public string fsz;
        }

        /// <summary>
        /// ku and kx carry the same three fields. ky keeps partnerid and bszam but holds a
        /// bizonylat in fobiz instead of the id.
        /// </summary>
        private sealed class ku
        {
            public int partnerid;
            public string bszam;
            public int bizonylatid;
        }

        private sealed class kw
        {
            public bizonylat a;
        }

        private sealed class kx
        {
            public int partnerid;
            public string bszam;
            public int bizonylatid;
        }

        private sealed class ky
        {
            public int partnerid;
            public string bszam;
            public bizonylat fobiz;
        }

        /// <summary>
        /// kz, lb and lp each hold a single bizonylatid.
        /// </summary>
        private sealed class kz
        {
            public int bizonylatid;
        }

        private sealed class la
        {
            public short konyvtip;
            public short fiok;
            public string fsz;
        }

        private sealed class lb
        {
            public int bizonylatid;
        }

        private sealed class lc
        {
            public bizonylatdisplay biz;
        }

        private sealed class ld
        {
            public string fsz;
            public int iid;
        }

        private sealed class le
        {
            public short konyvtip;
        }

        private sealed class lf
        {
            public int iid;
        }

        /// <summary>
        /// lg and lm have identical fields; lk has the same ones without bizonylatid.
        /// </summary>
        private sealed class lg
        {
            public int bizonylatid;
            public short konyvtip;
            public short fiokkod;
            public string fsz;
            public int iid;
        }

        /// <summary>
        /// lh, ll and ln each carry one kontirsavdisplay in adat; me, mg, mj and na carry one in
        /// kadat.
        /// </summary>
        private sealed class lh
        {
            public kontirsavdisplay adat;
        }

        private sealed class lk
        {
            public short konyvtip;
            public short fiokkod;
            public string fsz;
            public int iid;
        }

        private sealed class ll
        {
            public kontirsavdisplay adat;
        }

        private sealed class lm
        {
            public int bizonylatid;
            public short konyvtip;
            public short fiokkod;
            public string fsz;
            public int iid;
        }

        private sealed class ln
        {
            public kontirsavdisplay adat;
        }

        /// <summary>
        /// Like the konyvtip and bizonylatid pairs in lq, lr and lx, with an added jelleg string.
        /// </summary>
        private sealed class lo
        {
            public int bizonylatid;
            public short konyvtip;
            public string jelleg;
        }

        private sealed class lp
        {
            public int bizonylatid;
        }

        private sealed class lq
        {
            public short konyvtip;
            public int bizonylatid;
        }

        private sealed class lr
        {
            public short konyvtip;
            public int bizonylatid;
        }

        /// <summary>
        /// ls, lv, lw and mb each carry one kontirsav in a; lt, lu and kw each carry one bizonylat
        /// in a.
        /// </summary>
        private sealed class ls
        {
            public kontirsav a;
        }

        private sealed class lt
        {
            public bizonylat a;
        }

        private sealed class lu
        {
            public bizonylat a;
        }

        private sealed class lv
        {
            public kontirsav a;
        }

        private sealed class lw
        {
            public kontirsav a;
        }

        private sealed class lx
        {
            public int bizonylatid;
            public short konyvtip;
        }

        private sealed class ly
        {
            public int kulcs;
        }

        private sealed class lz
        {
            public int kulcs;
        }

        private sealed class mb
        {
            public kontirsav a;
        }

        private sealed class mc
        {
            public int iid;
        }

        private sealed class md
        {
            public int sorazonosito;
        }

        private sealed class me
        {
            public kontirsavdisplay kadat;
        }

        private sealed class mg
        {
            public kontirsavdisplay kadat;
        }

        /// <summary>
        /// Holds an array of strings together with an mg instance, through which the
        /// kontirsavdisplay in mg.kadat is reachable alongside the array.
        /// </summary>
        private sealed class mh
        {
            public string[] ecsmozgasok;
            public kontirdataprovider.mg csk;
        }

        private sealed class mj
        {
            public kontirsavdisplay kadat;
        }

        private sealed class mk
        {
            public int iid;
        }

        private sealed class ml
        {
            public int iid;
        }

        private sealed class mn
        {
            public kontirsav kadat;
        }

        /// <summary>
        /// mo and mq are identical apart from their method names: each holds a short iid and tests
        /// idoszakwidthparams items against it.
        /// </summary>
        private sealed class mo
        {
            public short iid;

            /// <summary>
            /// Returns true only when idoszak_azonosito equals iid. Until iid is assigned it is 0,
            /// so it then matches period id 0 only.
            /// </summary>
            internal bool csl(idoszakwidthparams dsp)
            {
                return dsp.idoszak_azonosito == iid;
            }
        }

        private sealed class mq
        {
            public short iid;

            internal bool csm(idoszakwidthparams dsp)
            {
                return dsp.idoszak_azonosito == iid;
            }
        }

        private sealed class mr
        {
            public int kulcs;
        }

        private sealed class ms
        {
            public int sorazonosito;
        }

        private sealed class mt
        {
            public int kulcs;
        }

        private sealed class mu
        {
            public int kulcs;
        }

        private sealed class mv
        {
            public int kulcs;
        }

        private sealed class mw
        {
            public int kulcs;
        }

        private sealed class mx
        {
            public int kulcs;
        }

        private sealed class my
        {
            public int kulcs;
        }

        /// <summary>
        /// Carries a single kontirsavr item.
        /// </summary>
        private sealed class mz
        {
            public kontirsavr item;
        }

        private sealed class na
        {
            public kontirsavdisplay kadat;
        }

        private sealed class nb
        {
            public int kulcs;
        }

        /// <summary>
        /// Pairs a short iid with a bizonylat in fobiz; unlike mo and mq, this iid has no method
        /// attached.
        /// </summary>
        private sealed class nc
        {
            public short iid;
            public bizonylat fobiz;
        }
    }
}
