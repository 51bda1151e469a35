/*
 * Serializable holder for an account's email, password and user ID.
 */
using System;
using UnityEngine;

namespace Drasarex.MB.Data
{
    [Serializable]
    public class AuthenticationUserData
    {
        public string email;
        public string password;
        public string userID;
    }
}
