/*
 * MVC controller for user-account screens: registering, listing active users, changing a password,
 * editing, deleting and updating. Each action passes the bound Usuario to the static logic classes
 * and turns their boolean result into either a redirect to a Confirmacion page or a re-rendered
 * form with a resource error message. Any exception from the logic layer is logged with the
 * controller and method name, and the shared Error view is shown. Eliminar and Listado share state
 * through TempData["ErrorUsuario"]: a failed deletion stores its message and redirects, and
 * Listado shows it on the next request. Every action carries [Authorize].
 */
using SyvoZa.DataAccess;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Utils;
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace SyvoZa.Controllers
{
    public class UsuarioController : Controller
    {
        [Authorize]
        public ActionResult Registro()
        {
            return View();
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Registro(Usuario modelo)
        {
            // Binding errors and a blank username or password are all reported with the same
            // incomplete-data message, and the view is returned with no model object.
            if (!ModelState.IsValid || string.IsNullOrEmpty(modelo.Username) || string.IsNullOrEmpty(modelo.Password))
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            else
            {
                try
                {
                    // A false result is shown with the already-registered message, so the form
                    // treats any refusal from RegistrarUsuario as existing data.
                    if (UsuarioLogic.RegistrarUsuario(modelo))
                    {
                        return RedirectToAction("Index", "Confirmacion");
                    }
                    else
                    {
                        ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                        return View();
                    }
                }
                catch (Exception ex)
                {
                    Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Usuario >> Método: Registro >> Excepción: " + ex);
                    // The relative path reaches the view in the Error folder rather than one
                    // belonging to this controller.
                    return View("../Error/Error");
                }
            }
        }

        [Authorize]
        public ActionResult Listado()
        {
            try
            {
                List<Usuario> lstUsuarios = UsuarioLogic.ObtenerListaUsuariosActivos();
                // Eliminar sets this entry before redirecting here. Reading it marks it for
                // removal, so the message appears only on the first listing after the failed
                // deletion.
                string strError = TempData["ErrorUsuario"] as string;
                if (!string.IsNullOrEmpty(strError))
                {
                    ViewBag.ErrorMessage = strError;
                }
                return View(lstUsuarios);
            }
            catch (Exception ex)
            {
                Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Usuario >> Método: Listado >> Excepción: " + ex);
                return View("../Error/Error");
            }
        }

        [Authorize]
        public ActionResult CambiarPassword()
        {
            return View();
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult CambiarPassword(Usuario modelo)
        {
            // Only Password is checked here; unlike Registro, ModelState is not consulted, so
            // other field errors do not stop the change.
            if (string.IsNullOrEmpty(modelo.Password))
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosIncompletos;
                return View();
            }
            else
            {
                try
                {
                    if (UsuarioLogic.CambiarPassword(modelo))
                    {
                        return RedirectToAction("ActualizarDatos", "Confirmacion");
                    }
                    else
                    {
                        // A false result from CambiarPassword reuses the already-registered
                        // message.
                        ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorDatosRegistrados;
                        return View();
                    }
                }
                catch (Exception ex)
                {
                    Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Usuario >> Método: CambiarPassword >> Excepción: " + ex);
                    return View("../Error/Error");
                }
            }
        }

        [Authorize]
        public ActionResult Editar(Usuario modelo)
        {
            // This action accepts any HTTP method and uses only IdUsuario from the bound model;
            // the view gets a fresh copy of the user from the logic layer.
            Usuario objUsuario = UsuarioLogic.ObtenerUsuarioDadoIdUsuario(modelo.IdUsuario);
            return View(objUsuario);
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Eliminar(Usuario modelo)
        {
            string strError = string.Empty;
            // Failures redirect to Listado instead of rendering a view. TempData carries the
            // message across that single redirect, where ViewBag would not survive it.
            if (!ModelState.IsValid)
            {
                strError = WebResource.Resource.MensajeErrorEliminarRegistro;
                TempData["ErrorUsuario"] = strError;
                return RedirectToAction("Listado", "Usuario");
            }
            else
            {
                try
                {
                    // The user's role decides which active-lot check runs. For example, if the
                    // role matches PerfilSupervisor and that supervisor still has an active lot,
                    // the user is not deleted and the active-lot message is shown instead. Roles
                    // matching neither setting leave blnLoteActivo false, so deletion goes ahead
                    // with no lot check.
                    string strRol = RolLogic.ObtenerRolDadoIdUsuario(modelo.IdUsuario);
                    bool blnLoteActivo = false;
                    if (strRol == Properties.Settings.Default.PerfilSupervisor)
                    {
                        blnLoteActivo = LoteLogic.ValidarLoteActivoDadoIdSupervisor(modelo.IdUsuario);
                    }
                    else if (strRol == Properties.Settings.Default.PerfilGalponero)
                    {
                        blnLoteActivo = LoteLogic.ValidarLoteActivoDadoIdGalponero(modelo.IdUsuario);
                    }

                    if (!blnLoteActivo)
                    {
                        if (UsuarioLogic.EliminarUsuario(modelo))
                        {
                            return RedirectToAction("EliminarRegistro", "Confirmacion");
                        }
                        else
                        {
                            strError = WebResource.Resource.MensajeErrorEliminarRegistro;
                            TempData["ErrorUsuario"] = strError;
                            return RedirectToAction("Listado", "Usuario");
                        }
                    }
                    else
                    {
                        strError = WebResource.Resource.MensajeErrorLoteActivo;
                        TempData["ErrorUsuario"] = strError;
                        return RedirectToAction("Listado", "Usuario");
                    }
                }
                catch (Exception ex)
                {
                    Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Usuario >> Método: Eliminar >> Excepción: " + ex);
                    // Unlike the refusal paths, an exception renders the Error view directly,
                    // without a redirect to Listado.
                    return View("../Error/Error");
                }
            }
        }

        [Authorize]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Actualizar(Usuario modelo)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                // The view name must be given because this action is not named Editar. The posted
                // model is passed back so the user's edits stay in the form.
                return View("Editar", modelo);
            }
            else
            {
                try
                {
                    if (UsuarioLogic.ActualizarUsuario(modelo))
                    {
                        return RedirectToAction("ActualizarDatos", "Confirmacion");
                    }
                    else
                    {
                        // A false result from ActualizarUsuario re-renders the edit form with the
                        // same message used for invalid input.
                        ViewBag.ErrorMessage = WebResource.Resource.MensajeErrorActualizarRegistro;
                        return View("Editar", modelo);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetLogger.Error("Se produjo una excepción en la aplicación >> Controlador: Usuario >> Método: Actualizar >> Excepción: " + ex);
                    return View("../Error/Error");
                }
            }
        }

    }
}
