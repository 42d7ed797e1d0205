using System;
using System.Collections;
using System.Xml.XPath;


#region Welririx Namespaces

using Welririx.WorkManagement;

using Welririx.Core;
using Welririx.Core.Utils;
using Welririx.Core.Sql;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.Core.Data.Paging;
using Welririx.Core.Events;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

using Welririx.Search;

#endregion Welririx Namespaces

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Searches the detail types of an activity that can be linked.
    /// </summary>
    public class MilestoneDetailsLinkApplet : SearchApplet
    {
        /// <summary>
        /// Request fields do not survive between requests, so this is saved to and restored from
        /// state.
        /// </summary>
        private int m_ActivityKey = 1;

 

        /// <summary>
        /// display the search page
        /// </summary>
        /// <returns></returns>
        public Result InitView( int ActKey )
        {
            Result oRes = Result.Success;

            m_ActivityKey = ActKey;

            oRes = base.InitView( true, true, PagePath + "/MSDetailsLinkLookup.ascx" );

            return oRes;
        }

        public Result InitView( object MSDetailLinkColl, int ActKey )
        {
            Result oRes = Result.Success;

            m_ActivityKey = ActKey;

            // LinkColl holds the keys that are already linked, and PerformSearch excludes them.
            this.SaveStateValue("LinkColl",  (ArrayList)MSDetailLinkColl );

            oRes = base.InitView( true, true, PagePath + "/MSDetailsLinkLookup.ascx" );

            return oRes;
        }

        #region overrides

        /// <summary>
        /// Save the state of the applet before closing.
        /// </summary>
        /// <param name="final"></param>
        protected override void SaveStateSettings( bool final )
        {
            // The field is written to state before the base saves, so RetrieveStateSettings can
            // restore it on the next request.
            this.SaveStateValue( "ActivityKey", m_ActivityKey );
            base.SaveStateSettings( final );
        }

        /// <summary>
        /// Retrive the state of the applet.
        /// </summary>
        /// <returns></returns>
        protected override Result RetrieveStateSettings( )
        {
            // Restores the activity key saved in SaveStateSettings.
            m_ActivityKey = Converter.CastToInt( this.GetStateValue( "ActivityKey" ) );

            return base.RetrieveStateSettings( );
        }

        /// <summary>
        /// Clean up the states in the applet.
        /// </summary>
        protected override void CleanUpStateSettings( )
        {
            base.CleanUpStateSettings( );
            this.ClearStateValue( "LinkColl" );
            this.ClearStateValue( "ActivityKey" );
        }

        /// <summary>
        /// Performs the search for search result objects.
        /// </summary>
        /// <param name="wheres">The wheres clauses to perform the search on.</param>
        /// <param name="substitute">A flag determining if the wheres should be substituted.</param>
        /// <returns>A Result for the operation.</returns>
        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result oRes = Result.Success;
            try
            {
                // do a select * on the components, to be added to SearchResults
                ArrayList oVal = (ArrayList)this.GetStateValue("LinkColl");

                //perform the search with additional where clause
                if (wheres == null)
                    wheres = new DBOperativeCollection();

                // Any incoming wheres are kept. Results are always limited to this activity,
                // and keys already linked are excluded only when the list is non-empty, since an
                // empty NotIn list is never built.
                if (oVal != null && oVal.Count > 0)
                {
                    wheres.Add(new IDOperativeByCommonID("WorkManagement", "ActivityDetailType.ActivityDetailTypeKey", Welririx.Core.Data.ComparisonOperator.NotIn, oVal));
                }


                wheres.Add(new IDOperativeByCommonID("WorkManagement", "ActivityDetailType.Activity", Welririx.Core.Data.ComparisonOperator.Equal, m_ActivityKey));

                oRes = base.PerformSearch(wheres, substitute);
            }
            catch (Exception exc)
            {
                // The exception is shown to the user, and the method still returns Success.
                this.OpenErrorBox(exc);
            }
            return oRes;
        }

        #endregion

    }
}
