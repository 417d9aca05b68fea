// Sets up Firebase (the app, phone sign-in and the database), window.functions for the app's C#, and the sign-in
// section of Index: the phone form, then the code form.
import { initializeApp } from 'firebase/app';
import { getAuth, onAuthStateChanged, RecaptchaVerifier, signInWithPhoneNumber, signOut } from 'firebase/auth';
import { getDatabase, ref, get } from 'firebase/database';
import { isActive, showOrders } from './orders.js';

const app = initializeApp({ projectId: 'passenger-maui' });
const auth = getAuth(app);
const db = getDatabase(app);
const user = new Promise(resolve => onAuthStateChanged(auth, resolve));
const $ = id => document.getElementById(id);

window.functions = {
    isAuth: async () => !!await user,
    hasActiveOrder: async () => {
        const signedIn = await user;
        return !!signedIn && Object.values((await get(ref(db, 'orders/' + signedIn.uid))).val() ?? {}).some(isActive);
    },
    SignOut: () => signOut(auth)
};

user.then(signedIn => {
    if (signedIn) {
        document.querySelectorAll('[id^="page-"]').forEach(shortcut => shortcut.classList.remove('hidden'));
        showOrders(db, signedIn);
    } else {
        $('loading-wrapper').classList.add('w3-hide');
        $('wrapper_phone_number').classList.remove('w3-hide');
    }
});

const phone = $('phone_number'), signInButton = $('sign-in-button'), codeForm = $('verification-code-form');
const verifier = new RecaptchaVerifier(auth, 'sign-in-button', { size: 'invisible' });
let confirmation;

phone.addEventListener('input', () => {
    const accepted = phone.value != '' && phone.checkValidity();
    signInButton.disabled = !accepted;
    $('error-msg').classList.toggle('hidden', accepted);
});

signInButton.addEventListener('click', async () => {
    signInButton.disabled = true;
    $('loader-phone').classList.remove('loader-hidden');
    try {
        confirmation = await signInWithPhoneNumber(auth, phone.value, verifier);
        $('wrapper_phone_number').classList.add('w3-hide');
        codeForm.classList.remove('w3-hide');
    } catch {
        $('error-msg').classList.remove('hidden');
    }
    $('loader-phone').classList.add('loader-hidden');
});

// After sign-in the page starts afresh, so that the menu and the landing section follow the new state.
codeForm.addEventListener('submit', () => confirmation.confirm($('verification-code').value)
    .then(() => location.reload(), () => $('verification-code').classList.add('w3-border-red')));

$('cancel-verify-code-button').addEventListener('click', () => {
    codeForm.classList.add('w3-hide');
    $('wrapper_phone_number').classList.remove('w3-hide');
    signInButton.disabled = false;
});
