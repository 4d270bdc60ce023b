/*
 * Accepts an incoming route only when its id value has the form number-name and the repository's
 * VerificaDeal confirms that pair; otherwise the route does not match.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.Linq;
using TorbeRia.BdAccess;


/// <summary>
/// Custom constraints
/// </summary>
namespace PreBuildGalvevex.Routes
{
    public class DealRouteConstraint : IRouteConstraint
    {
        /// <summary>
        /// Constraint to validate if the regex id has a valid deal id
        /// </summary>
        /// <param name="httpContext">HttpContext</param>
        /// <param name="route">Route</param>
        /// <param name="parameterName">parameterName</param>
        /// <param name="values">values</param>
        /// <param name="routeDirection">routeDirection</param>
        /// <returns>True if is valid RouteParameters</returns>
        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            // Only incoming requests are checked; URL generation always fails this constraint.
            if (routeDirection == RouteDirection.IncomingRequest)
            {
                try
                {
                    //Splits per number and name if has - if not its invalid and go to default controller
                    var Parameters = values["id"].ToString().Split('-');
                    // Exactly two parts are required, so "12-pizza" passes but "12-big-pizza"
                    // splits into three and is rejected.
                    if (Parameters.Count() != 2)
                        return false;
                    var id = int.Parse(Parameters.First());
                    // A new repository is created on every match attempt.
                    var _DealRepository = new DealRepository();
                    if (!_DealRepository.VerificaDeal(id, Parameters.Last()))
                        return false;
                    else
                        return true;
                }
                catch (Exception)
                {
                    // Any failure counts as no match, such as a missing id value, a non-numeric
                    // first part or a database error.
                    return false;
                }            
            }
            return false;
        }
    }
}
