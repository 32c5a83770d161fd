// Busy state of a button, the sign-in error banner and the pay button's spinner, called by the
// pages through JS interop. App.razor loads this file once for every page.
function Loading(id) {
    var button = document.getElementById(id);
    if (button) {
        button.disabled = true;
        button.setAttribute('aria-busy', 'true');
    }
}

function Unloading(id) {
    var button = document.getElementById(id);
    if (button) {
        button.disabled = false;
        button.removeAttribute('aria-busy');
    }
}

var fadeTimer;

// Shows the text in the error banner and fades it out again after a few seconds.
function FadeAnimation(text) {
    var logger = document.getElementById('error-logger');
    if (!logger) return;
    logger.textContent = text;
    logger.classList.add('show');
    clearTimeout(fadeTimer);
    fadeTimer = setTimeout(function () { logger.classList.remove('show'); }, 4000);
}

function BtnAnimation() {
    var ring = document.querySelector('.pay-menu .btn-ring');
    if (ring) ring.classList.add('btn-process');
}
